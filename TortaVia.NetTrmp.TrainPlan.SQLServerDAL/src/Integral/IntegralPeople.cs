/*
 * Reads and writes rows of the tdTraMS_IntegralPeople table on SQL Server: single-row insert,
 * update and delete, a batch insert, two filtered and paged row searches, and a per-person score
 * total. Every public method resolves a SqlHelper through DBConnection.GetSqlHelper with the
 * caller's customerToken, so the token picks the connection used for that call. Add, Update and
 * InsertList all bind a model through GetModelPara, whose sixteen parameters must stay in step
 * with the placeholders in insertsql and updatesql. The search methods start from "WHERE 1=1" and
 * append one AND condition plus one matching parameter per supplied filter. They then pass the
 * text and parameters to SqlHelper_Extend.DoPageInfo for paging and run the result with the same
 * parameter array.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.Utility;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.Model.Integral;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Integral
{
    /// <summary>
    /// 人员积分汇总表 : 数据库操作类
    /// </summary>
    public class IntegralPeople
    {
        #region base methods

        /// <summary>
        /// Column list and VALUES list are in the same order, and every placeholder here has a
        /// parameter built by GetModelPara; shared by Add and InsertList so single and batch
        /// inserts write identical columns.
        /// </summary>
        public static readonly string insertsql = @"insert into [tdTraMS_IntegralPeople]([ID],[UserName],[RealName],[CompanyId],[FirstCategoryId],[SecondCategoryId],[Score],[ScoreYear],[ScoreMonth],[Remark],[Creator],[CreateTime],[UpdateTime],[UpdateUser],[State],[DataSources]) values (@ID,@UserName,@RealName,@CompanyId,@FirstCategoryId,@SecondCategoryId,@Score,@ScoreYear,@ScoreMonth,@Remark,@Creator,@CreateTime,@UpdateTime,@UpdateUser,@State,@DataSources)";
        /// <summary>
        /// Sets every column except ID and locates the row by ID, so an update replaces the whole
        /// row, including Creator and CreateTime, with the model's values; callers must fill every
        /// field, not only the changed ones, or the others are overwritten.
        /// </summary>
        public static readonly string updatesql = @"update [tdTraMS_IntegralPeople] set [UserName]=@UserName,[RealName]=@RealName,[CompanyId]=@CompanyId,[FirstCategoryId]=@FirstCategoryId,[SecondCategoryId]=@SecondCategoryId,[Score]=@Score,[ScoreYear]=@ScoreYear,[ScoreMonth]=@ScoreMonth,[Remark]=@Remark,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateTime]=@UpdateTime,[UpdateUser]=@UpdateUser,[State]=@State,[DataSources]=@DataSources WHERE [ID]=@ID";

        /// <summary>
        /// Builds one parameter per placeholder used by insertsql and updatesql, in the same
        /// positions; it is public static so the batch insert can build a fresh array for each
        /// model.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralPeople model)
        {
            // The size of 16 must match the number of placeholders; adding a column means changing
            // this size, adding an index below and editing both SQL strings.
            SqlParameter[] spReturn = new SqlParameter[16];

            // ID and UserName are bound directly, without the null-to-DBNull mapping applied to
            // the optional fields further down.
            spReturn[0] = new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { SqlValue = model.ID };
            spReturn[1] = new SqlParameter("@UserName", SqlDbType.VarChar) { SqlValue = model.UserName };
            // A null value is replaced by DBNull.Value so the column receives SQL NULL; the cast
            // to object gives both branches of the conditional a common type, without which the
            // expression would not compile.
            spReturn[2] = new SqlParameter("@RealName", SqlDbType.NVarChar) { SqlValue = (model.RealName == null ? DBNull.Value : (System.Object)model.RealName) };
            spReturn[3] = new SqlParameter("@CompanyId", SqlDbType.VarChar) { SqlValue = (model.CompanyId == null ? DBNull.Value : (System.Object)model.CompanyId) };
            // The category ids, Score, ScoreYear and ScoreMonth are bound directly, like ID, with
            // no null check.
            spReturn[4] = new SqlParameter("@FirstCategoryId", SqlDbType.Int) { SqlValue = model.FirstCategoryId };
            spReturn[5] = new SqlParameter("@SecondCategoryId", SqlDbType.Int) { SqlValue = model.SecondCategoryId };
            spReturn[6] = new SqlParameter("@Score", SqlDbType.Decimal) { SqlValue = model.Score };
            spReturn[7] = new SqlParameter("@ScoreYear", SqlDbType.Int) { SqlValue = model.ScoreYear };
            spReturn[8] = new SqlParameter("@ScoreMonth", SqlDbType.Int) { SqlValue = model.ScoreMonth };
            spReturn[9] = new SqlParameter("@Remark", SqlDbType.NVarChar) { SqlValue = (model.Remark == null ? DBNull.Value : (System.Object)model.Remark) };
            spReturn[10] = new SqlParameter("@Creator", SqlDbType.VarChar) { SqlValue = (model.Creator == null ? DBNull.Value : (System.Object)model.Creator) };
            // The same DBNull mapping covers the two timestamps, UpdateUser, State and
            // DataSources, so any of them may be left unset on the model.
            spReturn[11] = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = (model.CreateTime == null ? DBNull.Value : (System.Object)model.CreateTime) };
            spReturn[12] = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = (model.UpdateTime == null ? DBNull.Value : (System.Object)model.UpdateTime) };
            spReturn[13] = new SqlParameter("@UpdateUser", SqlDbType.VarChar) { SqlValue = (model.UpdateUser == null ? DBNull.Value : (System.Object)model.UpdateUser) };
            spReturn[14] = new SqlParameter("@State", SqlDbType.Int) { SqlValue = (model.State == null ? DBNull.Value : (System.Object)model.State) };
            spReturn[15] = new SqlParameter("@DataSources", SqlDbType.NVarChar) { SqlValue = (model.DataSources == null ? DBNull.Value : (System.Object)model.DataSources) };

            return spReturn;
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralPeople model)
        {
            // Runs insertsql once with the model's parameters; hasRow is the affected-row count
            // reported by the helper.
            var hasRow = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text);

            // One inserted row gives a count of 1 and true; a count of zero or below gives false.
            return hasRow > 0 ? true : false;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralPeople model)
        {
            // The WHERE clause matches on ID, so an ID with no row affects zero rows and returns
            // false; nothing is inserted in that case.
            var hasRow = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text);

            return hasRow > 0 ? true : false;
        }

        /// <summary>
        /// 删除一条数据
        ///</summary>
        public bool Delete(string customerToken, Guid ID)
        {

            // Removes at most the row with this ID; when no row matches, the count is zero and the
            // method returns false.
            var strSql = @"DELETE FROM [tdTraMS_IntegralPeople] WHERE  [ID]=@ID ";
            var paras = new SqlParameter[]{
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { SqlValue =ID }        };
            var hasRow = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql, paras.ToArray(), CommandType.Text);

            return hasRow > 0 ? true : false;
        }



        /// <summary>
        /// 查询记录(根据条件,并做分页)
        /// </summary>
        public List<T> Search<T>(string customerToken,
            Guid? ID,
            string UserName,
            int? FirstCategoryId,
            int? SecondCategoryId,
            decimal? Score,
            int? Year,
            int? Month,
            string Remark,
            string Creator,
            DateTime? CreateTime,
            DateTime? UpdateTime,
            string UpdateUser,
            int? State,
            string SearchText,
            string Company,
            string DataSources,
            string Company1,
            string WorkType,
            TortaVia.NetTrmp.Common.Model.PageInfo pageInfo)
            where T : TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralPeople, new()
        {
            // Same builder pattern as the other searches: the text grows one condition at a time
            // and paras collects the parameter for each condition added.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();

            // The main database name is read from settings and placed into the SQL text, not bound
            // as a parameter. The LEFT JOIN keeps score rows that have no People match, but once
            // the WorkType filter is added those rows drop out, because their people.WorkType is
            // NULL. "WHERE 1=1" lets every filter below begin with AND.
            strSql.Append($"SELECT Integral.* FROM [tdTraMS_IntegralPeople] Integral left join {NetTrmpEnvironment.Setting.Connection.MainDatabase.DATABASE}.dbo.People people on people.Username =Integral.UserName WHERE 1=1 ");
            // WorkType is compared against the joined People row, so it filters on the person's
            // data rather than on the score table.
            if (!string.IsNullOrEmpty(WorkType))
            {
                strSql.Append(" AND people.WorkType=@WorkType");
                var WorkTypeSqlParameter = new SqlParameter("@WorkType", SqlDbType.NVarChar) { SqlValue = WorkType };
                paras.Add(WorkTypeSqlParameter);
            }
            if (ID != null)
            {
                strSql.Append(" AND Integral.[ID] = @ID ");
                var IDSqlParameter = new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { SqlValue = ID };
                paras.Add(IDSqlParameter);
            }
            // The text is wrapped in % on both sides, so "zh" becomes "%zh%" and matches those
            // letters anywhere in UserName or RealName.
            if (!string.IsNullOrEmpty(SearchText))
            {
                strSql.Append(" AND (Integral.[UserName] like @SearchText OR Integral.[RealName] like @SearchText)");
                var SearchTextSqlParameter = new SqlParameter("@SearchText", "%" + SearchText + "%");
                paras.Add(SearchTextSqlParameter);
            }

            // Matches the exact company id or any id that starts with it followed by a colon: "A"
            // matches "A", "A:B" and "A:B:C" but not "AB". The ':%' suffix is concatenated inside
            // SQL, so the parameter carries only the bare id.
            if (!string.IsNullOrEmpty(Company))
            {
                strSql.Append(" AND (Integral.[CompanyId] = @CompanyId OR Integral.[CompanyId] like @CompanyId + ':%')");
                var CompanyIdSqlParameter = new SqlParameter("@CompanyId", Company);
                paras.Add(CompanyIdSqlParameter);
            }
            // Company1 matches only the exact company id, without the colon-prefixed children that
            // Company includes.
            if (!string.IsNullOrEmpty(Company1))
            {
                strSql.Append(" AND (Integral.[CompanyId] = @CompanyId)");
                var CompanyIdSqlParameter = new SqlParameter("@CompanyId", Company1);
                paras.Add(CompanyIdSqlParameter);
            }

            // LIKE is used, but no wildcards are added to the value, so it behaves as an exact
            // match unless the caller puts % or _ into UserName. The same holds for Remark,
            // Creator, UpdateUser and DataSources below.
            if (!string.IsNullOrEmpty(UserName))
            {
                strSql.Append(" AND Integral.[UserName] like @UserName ");
                var UserNameSqlParameter = new SqlParameter("@UserName", SqlDbType.VarChar) { SqlValue = UserName };
                paras.Add(UserNameSqlParameter);
            }
            if (FirstCategoryId != null)
            {
                strSql.Append(" AND Integral.[FirstCategoryId] = @FirstCategoryId ");
                var FirstCategoryIdSqlParameter = new SqlParameter("@FirstCategoryId", SqlDbType.NVarChar) { SqlValue = FirstCategoryId };
                paras.Add(FirstCategoryIdSqlParameter);
            }
            if (SecondCategoryId != null)
            {
                strSql.Append(" AND Integral.[SecondCategoryId] = @SecondCategoryId ");
                var SecondCategoryIdSqlParameter = new SqlParameter("@SecondCategoryId", SqlDbType.NVarChar) { SqlValue = SecondCategoryId };
                paras.Add(SecondCategoryIdSqlParameter);
            }
            // Score is compared for exact equality, so 5 does not match a stored 5.5.
            if (Score != null)
            {
                strSql.Append(" AND Integral.[Score] = @Score ");
                var ScoreSqlParameter = new SqlParameter("@Score", SqlDbType.Decimal) { SqlValue = Score };
                paras.Add(ScoreSqlParameter);
            }
            // Year and Month are independent filters: a month given without a year matches that
            // month in every year.
            if (Year != null)
            {
                strSql.Append(" AND Integral.[ScoreYear] = @ScoreYear ");
                var ScoreYearSqlParameter = new SqlParameter("@ScoreYear", SqlDbType.Int) { SqlValue = Year };
                paras.Add(ScoreYearSqlParameter);
            }
            if (Month != null)
            {
                strSql.Append(" AND Integral.[ScoreMonth] = @ScoreMonth ");
                var ScoreMonthSqlParameter = new SqlParameter("@ScoreMonth", SqlDbType.Int) { SqlValue = Month };
                paras.Add(ScoreMonthSqlParameter);
            }
            if (!string.IsNullOrEmpty(Remark))
            {
                strSql.Append(" AND Integral.[Remark] like @Remark ");
                var RemarkSqlParameter = new SqlParameter("@Remark", SqlDbType.NVarChar) { SqlValue = Remark };
                paras.Add(RemarkSqlParameter);
            }
            if (!string.IsNullOrEmpty(Creator))
            {
                strSql.Append(" AND Integral.[Creator] like @Creator ");
                var CreatorSqlParameter = new SqlParameter("@Creator", SqlDbType.VarChar) { SqlValue = Creator };
                paras.Add(CreatorSqlParameter);
            }
            // CreateTime and UpdateTime are compared for exact equality, so only rows whose stored
            // time equals the value to the stored precision match, not rows from the same day.
            if (CreateTime != null)
            {
                strSql.Append(" AND Integral.[CreateTime] = @CreateTime ");
                var CreateTimeSqlParameter = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime };
                paras.Add(CreateTimeSqlParameter);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND Integral.[UpdateTime] = @UpdateTime ");
                var UpdateTimeSqlParameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime };
                paras.Add(UpdateTimeSqlParameter);
            }
            if (!string.IsNullOrEmpty(UpdateUser))
            {
                strSql.Append(" AND Integral.[UpdateUser] like @UpdateUser ");
                var UpdateUserSqlParameter = new SqlParameter("@UpdateUser", SqlDbType.VarChar) { SqlValue = UpdateUser };
                paras.Add(UpdateUserSqlParameter);
            }
            // Without a State value, rows of every state are returned, unlike SearchStatistics,
            // which always restricts to State=0.
            if (State != null)
            {
                strSql.Append(" AND Integral.[State] = @State ");
                var StateSqlParameter = new SqlParameter("@State", SqlDbType.Int) { SqlValue = State };
                paras.Add(StateSqlParameter);
            }
            if (!string.IsNullOrEmpty(DataSources))
            {
                strSql.Append(" AND Integral.[DataSources] like @DataSources ");
                var DataSourcesSqlParameter = new SqlParameter("@DataSources", SqlDbType.NVarChar) { SqlValue = DataSources };
                paras.Add(DataSourcesSqlParameter);
            }
            // The same array goes to DoPageInfo and to ExecuteDataTable, so the placeholders in
            // the final paged text find their values.
            var spl = paras.ToArray();
            // DoPageInfo receives the built filter text and pageInfo and returns the SQL that is
            // actually executed.
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, spl, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, spl, CommandType.Text);
            // Each DataTable row is converted into a T; the constraint requires T to derive from
            // the model and have a parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralPeople.DataTableToList<T>(dt);
        }
        /// <summary>
        /// 查询记录(根据条件,并做分页)
        /// </summary>
        public List<T> SearchNew<T>(string customerToken,
            Guid? ID,
            string UserName,
            int? FirstCategoryId,
            int? SecondCategoryId,
            decimal? Score,
            int? Year,
            int? Month,
            string Remark,
            string Creator,
            DateTime? CreateTime,
            DateTime? UpdateTime,
            string UpdateUser,
            int? State,
            string SearchText,
            string Company,
            string DataSources,
            string Company1,
            string WorkType,
            TortaVia.NetTrmp.Common.Model.PageInfo pageInfo)
            where T : TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralPeople, new()
        {
            // Builds the same filter set as Search, except that nothing is joined to People.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();

            // Only the score table is queried, so no other database is referenced and no score row
            // is dropped for lacking a People record.
            strSql.Append($"SELECT Integral.* FROM [tdTraMS_IntegralPeople] Integral  WHERE 1=1 ");
            if (ID != null)
            {
                strSql.Append(" AND Integral.[ID] = @ID ");
                var IDSqlParameter = new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { SqlValue = ID };
                paras.Add(IDSqlParameter);
            }
            if (!string.IsNullOrEmpty(SearchText))
            {
                strSql.Append(" AND (Integral.[UserName] like @SearchText OR Integral.[RealName] like @SearchText)");
                var SearchTextSqlParameter = new SqlParameter("@SearchText", "%" + SearchText + "%");
                paras.Add(SearchTextSqlParameter);
            }

            // Same company rule as in Search: the exact id or ids that begin with it plus a colon.
            if (!string.IsNullOrEmpty(Company))
            {
                strSql.Append(" AND (Integral.[CompanyId] = @CompanyId OR Integral.[CompanyId] like @CompanyId + ':%')");
                var CompanyIdSqlParameter = new SqlParameter("@CompanyId", Company);
                paras.Add(CompanyIdSqlParameter);
            }
            if (!string.IsNullOrEmpty(Company1))
            {
                strSql.Append(" AND (Integral.[CompanyId] = @CompanyId)");
                var CompanyIdSqlParameter = new SqlParameter("@CompanyId", Company1);
                paras.Add(CompanyIdSqlParameter);
            }

            if (!string.IsNullOrEmpty(UserName))
            {
                strSql.Append(" AND Integral.[UserName] like @UserName ");
                var UserNameSqlParameter = new SqlParameter("@UserName", SqlDbType.VarChar) { SqlValue = UserName };
                paras.Add(UserNameSqlParameter);
            }
            if (FirstCategoryId != null)
            {
                strSql.Append(" AND Integral.[FirstCategoryId] = @FirstCategoryId ");
                var FirstCategoryIdSqlParameter = new SqlParameter("@FirstCategoryId", SqlDbType.NVarChar) { SqlValue = FirstCategoryId };
                paras.Add(FirstCategoryIdSqlParameter);
            }
            if (SecondCategoryId != null)
            {
                strSql.Append(" AND Integral.[SecondCategoryId] = @SecondCategoryId ");
                var SecondCategoryIdSqlParameter = new SqlParameter("@SecondCategoryId", SqlDbType.NVarChar) { SqlValue = SecondCategoryId };
                paras.Add(SecondCategoryIdSqlParameter);
            }
            if (Score != null)
            {
                strSql.Append(" AND Integral.[Score] = @Score ");
                var ScoreSqlParameter = new SqlParameter("@Score", SqlDbType.Decimal) { SqlValue = Score };
                paras.Add(ScoreSqlParameter);
            }
            // As in Search, year and month filter separately, so omitting both returns every
            // period.
            if (Year != null)
            {
                strSql.Append(" AND Integral.[ScoreYear] = @ScoreYear ");
                var ScoreYearSqlParameter = new SqlParameter("@ScoreYear", SqlDbType.Int) { SqlValue = Year };
                paras.Add(ScoreYearSqlParameter);
            }
            if (Month != null)
            {
                strSql.Append(" AND Integral.[ScoreMonth] = @ScoreMonth ");
                var ScoreMonthSqlParameter = new SqlParameter("@ScoreMonth", SqlDbType.Int) { SqlValue = Month };
                paras.Add(ScoreMonthSqlParameter);
            }
            if (!string.IsNullOrEmpty(Remark))
            {
                strSql.Append(" AND Integral.[Remark] like @Remark ");
                var RemarkSqlParameter = new SqlParameter("@Remark", SqlDbType.NVarChar) { SqlValue = Remark };
                paras.Add(RemarkSqlParameter);
            }
            if (!string.IsNullOrEmpty(Creator))
            {
                strSql.Append(" AND Integral.[Creator] like @Creator ");
                var CreatorSqlParameter = new SqlParameter("@Creator", SqlDbType.VarChar) { SqlValue = Creator };
                paras.Add(CreatorSqlParameter);
            }
            if (CreateTime != null)
            {
                strSql.Append(" AND Integral.[CreateTime] = @CreateTime ");
                var CreateTimeSqlParameter = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime };
                paras.Add(CreateTimeSqlParameter);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND Integral.[UpdateTime] = @UpdateTime ");
                var UpdateTimeSqlParameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime };
                paras.Add(UpdateTimeSqlParameter);
            }
            if (!string.IsNullOrEmpty(UpdateUser))
            {
                strSql.Append(" AND Integral.[UpdateUser] like @UpdateUser ");
                var UpdateUserSqlParameter = new SqlParameter("@UpdateUser", SqlDbType.VarChar) { SqlValue = UpdateUser };
                paras.Add(UpdateUserSqlParameter);
            }
            if (State != null)
            {
                strSql.Append(" AND Integral.[State] = @State ");
                var StateSqlParameter = new SqlParameter("@State", SqlDbType.Int) { SqlValue = State };
                paras.Add(StateSqlParameter);
            }
            if (!string.IsNullOrEmpty(DataSources))
            {
                strSql.Append(" AND Integral.[DataSources] like @DataSources ");
                var DataSourcesSqlParameter = new SqlParameter("@DataSources", SqlDbType.NVarChar) { SqlValue = DataSources };
                paras.Add(DataSourcesSqlParameter);
            }
            // The parameter array is built once and shared by paging and execution, as in Search.
            var spl = paras.ToArray();
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, spl, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, spl, CommandType.Text);
            // Maps the DataTable rows to T the same way Search does.
            return TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralPeople.DataTableToList<T>(dt);
        }


        /// <summary>
        /// 查询统计 == 统计各人某个月的积分
        /// </summary>
        public DataTable SearchStatistics(string customerToken,
            string searchText,
            string company,
         int? year,
            int? month,
               string workType,
            TortaVia.NetTrmp.Common.Model.PageInfo pageInfo)
        {
            // Returns one row per person with the sum of their scores, as a raw DataTable instead
            // of model objects.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();

            // 构建子查询的 SQL 语句
            strSql.Append("SELECT * FROM ");
            // The inner query joins People and counts only rows with State=0; it is opened here
            // and closed as the derived table TempTable after the GROUP BY, so paging runs over
            // grouped totals rather than raw rows. For example, a person with rows of 5 and 3 in
            // the chosen month gets TotalScore 8.
            strSql.Append($@" ( SELECT Integral.UserName, RealName, CompanyId, SUM(Score) AS TotalScore
								FROM [tdTraMS_IntegralPeople] Integral   
left join {NetTrmpEnvironment.Setting.Connection.MainDatabase.DATABASE}.dbo.People people on people.Username =Integral.UserName WHERE State=0 ");
            // 构建 SQL 语句
            if (!string.IsNullOrEmpty(searchText))
            {
                // Same two-sided % wrapping as in Search, applied before grouping, so it decides
                // which rows feed the sums.
                strSql.Append(" AND (Integral.[UserName] like @SearchText OR [RealName] like @SearchText)");
                var SearchTextSqlParameter = new SqlParameter("@SearchText", "%" + searchText + "%");
                paras.Add(SearchTextSqlParameter);
            }

            if (!string.IsNullOrEmpty(company))
            {
                // The exact company id or colon-prefixed child ids, as in Search; each distinct
                // CompanyId still forms its own group below.
                strSql.Append(" AND ([CompanyId] = @CompanyId OR [CompanyId] like @CompanyId + ':%')");
                var CompanyIdSqlParameter = new SqlParameter("@CompanyId", company);
                paras.Add(CompanyIdSqlParameter);
            }
            // WorkType is taken from the joined People row, so rows of a user without a People
            // match drop out when this filter is used.
            if (!string.IsNullOrEmpty(workType))
            {
                strSql.Append(" AND people.[WorkType] = @WorkType ");
                var workTypeSqlParameter = new SqlParameter("@WorkType", SqlDbType.NVarChar) { SqlValue = workType };
                paras.Add(workTypeSqlParameter);
            }
            // Omitting year and month sums a person's scores across every stored period; giving
            // only a month sums that month over all years.
            if (year != null)
            {
                strSql.Append(" AND [ScoreYear] = @ScoreYear ");
                var ScoreYearSqlParameter = new SqlParameter("@ScoreYear", SqlDbType.Int) { SqlValue = year };
                paras.Add(ScoreYearSqlParameter);
            }
            if (month != null)
            {
                strSql.Append(" AND [ScoreMonth] = @ScoreMonth ");
                var ScoreMonthSqlParameter = new SqlParameter("@ScoreMonth", SqlDbType.Int) { SqlValue = month };
                paras.Add(ScoreMonthSqlParameter);
            }
            // Must come after every filter because the WHERE conditions have to precede GROUP BY.
            // Grouping also by RealName and CompanyId gives one user two result rows if their
            // score rows differ in either value.
            strSql.Append(" GROUP BY Integral.UserName, RealName, CompanyId ) AS TempTable");
            var spl = paras.ToArray();
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, spl, pageInfo);
            // The result columns are UserName, RealName, CompanyId and TotalScore, as named in the
            // inner SELECT.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, spl, CommandType.Text);

        }
        /// <summary>
        /// 批量新增积分
        /// </summary>
        /// <param name="integralList"></param>
        /// <returns></returns>
        public bool InsertList(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralPeople> integralList)
        {
            // These two lists run in parallel: entry i of sqlList runs with entry i of paraList.
            List<string> sqlList = new List<string>();
            List<SqlParameter[]> paraList = new List<SqlParameter[]>();

            // Each model gets its own freshly built parameter array, so no SqlParameter object is
            // shared between statements.
            foreach (var task in integralList)
            {
                sqlList.Add(insertsql);
                paraList.Add(GetModelPara(task));
            }

            // Hands every insert to the helper in a single ExeMulitSqlWithTrans call and returns
            // its boolean result as the outcome of the whole batch.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqlList, paraList, false, null);
        }
        #endregion
    }
}
