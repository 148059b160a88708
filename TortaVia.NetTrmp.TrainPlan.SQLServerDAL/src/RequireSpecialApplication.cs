/*
 * Reads and writes rows of tdTraMS_RequireSpecialApplication through an SQL helper that
 * DBConnection returns for the customer token on each call. Add and Update both take their
 * parameters from GetModelPara, so the insert and update statements bind the same eleven named
 * values. Search builds a where clause from optional filters; the IsSearch flags turn a blank
 * Creator or Name, or a missing AddDate, into an "is null" test. SqlHelper_Extend.DoPageInfo then
 * pages the query before it runs, and the rows become an array of T. GetCompany lists the distinct
 * company values of approved rows for one year.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    /// <summary>
    /// Data access for tdTraMS_RequireSpecialApplication, which holds per-company, per-year
    /// applications with form ids, XML extension data and an audit state.
    /// </summary>
    public class RequireSpecialApplication : IRequireSpecialApplication
    {
        /// <summary>
        /// The class keeps no fields, and every method gets its helper from the token it is given,
        /// so one instance can serve calls for different customers.
        /// </summary>
        public RequireSpecialApplication()
        {}

        #region  BasicMethod

        /// <summary>
        /// 执行添加sql
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_RequireSpecialApplication]([ID],[Company],[Year],[Creator],[AddDate],[DelSign],[Name],[ViewFormId],[EditFormId],[ExtendData],[AuditState]) values (@ID,@Company,@Year,@Creator,@AddDate,@DelSign,@Name,@ViewFormId,@EditFormId,@ExtendData,@AuditState)";

        /// <param name="model">要转换的模型</param>
        /// <returns>得到参数数组</returns>
        public static SqlParameter[] GetModelPara(Model.Requirement.RequireSpecialApplication model)
        {
            // Assignments below use fixed indexes, so keep this order in step with them.
            var sqlParams = new SqlParameter[]
            {
                new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
				new SqlParameter("@Company", SqlDbType.VarChar,32),
				new SqlParameter("@Year", SqlDbType.Int,4),
				new SqlParameter("@Creator", SqlDbType.VarChar,32),
				new SqlParameter("@AddDate", SqlDbType.DateTime),
				new SqlParameter("@DelSign", SqlDbType.Int,4),
				new SqlParameter("@Name", SqlDbType.NVarChar,64),
				new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier),
				new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier),
				new SqlParameter("@ExtendData", SqlDbType.Xml),
				new SqlParameter("@AuditState", SqlDbType.Int,4)
            };
            sqlParams[0].Value = model.ID;
            sqlParams[1].Value = model.Company;
            sqlParams[2].Value = model.Year;
            // Creator and Name are stored as NULL when blank, matching the "is null" branches in
            // Search; Company is not, so a blank Company is written as given.
            if (string.IsNullOrWhiteSpace(model.Creator)) sqlParams[3].Value = DBNull.Value;
            else sqlParams[3].Value = model.Creator;
            // A missing AddDate is sent as DBNull, so NULL is stored rather than a default
            // DateTime; the "AddDate is null" branch in Search finds these rows.
            if (!model.AddDate.HasValue) sqlParams[4].Value = DBNull.Value;
            else sqlParams[4].Value = model.AddDate;
            sqlParams[5].Value = model.DelSign;
            if (string.IsNullOrWhiteSpace(model.Name)) sqlParams[6].Value = DBNull.Value;
            else sqlParams[6].Value = model.Name;
            // ExtendData is stored as NULL when not set; ViewFormId, EditFormId and AuditState are
            // passed straight through.
            sqlParams[7].Value = model.ViewFormId;

            sqlParams[8].Value = model.EditFormId;

            sqlParams[9].Value = (object)model.ExtendData ?? DBNull.Value;

            sqlParams[10].Value = model.AuditState;
            return sqlParams;
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string customerToken, Guid ID)
        {
            var strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_RequireSpecialApplication]");
            strSql.Append(" where  [ID]=@ID ");
            // The list holds only @ID, so Count - 1 is index 0 here; Delete binds its parameter
            // the same way.
            var sqlParams = new List<SqlParameter>() { new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16) };
            sqlParams[sqlParams.Count - 1].Value = ID;
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), sqlParams.ToArray());
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, Model.Requirement.RequireSpecialApplication model)
        {
            // Add returns true when ExecuteNonQuery reports at least one affected row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, Model.Requirement.RequireSpecialApplication model)
        {
            // The update statement uses @ID only in its where clause and sets every other column
            // from the model, so fields left unset on the model overwrite the stored values; the
            // result is false when no row has that ID.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 执行更新条件sql
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_RequireSpecialApplication] set [Company]=@Company,[Year]=@Year,[Creator]=@Creator,[AddDate]=@AddDate,[DelSign]=@DelSign,[Name]=@Name,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[AuditState]=@AuditState where [ID]=@ID";

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            var strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_RequireSpecialApplication] ");
            strSql.Append(" where  [ID]=@ID ");
            var sqlParams = new List<SqlParameter>(){new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16)};
			sqlParams[sqlParams.Count-1].Value = ID;
            // Delete removes the row by ID without using DelSign, and returns false when no row
            // matched.
            return (DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), sqlParams.ToArray(), CommandType.Text) > 0);
        }
        /// <summary>
        /// 查询数据
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? ID, string Company, int? Year, bool IsSearchCreator, string Creator, bool IsSearchAddDate, DateTime? AddDate, int? DelSign, bool IsSearchName, string Name, Guid? ViewFormId, Guid? EditFormId, string ExtendData, int? AuditState, PageInfo pageInfo) where T : Model.Requirement.RequireSpecialApplication, new()
		{
			// For example, with only ID and Year given, the text becomes "select * FROM ... where
			// 1=1 AND [ID] = @ID AND [Year] = @Year" and the list holds two parameters; with no
			// filters, every row is selected.
			var strSql = new StringBuilder();
			var sqlParams = new List<SqlParameter>();

			// Selects all columns, so the result shape follows the table; DataTableToArray must
			// cope with any column added later.
			strSql.Append("select * FROM tdTraMS_RequireSpecialApplication where 1=1 ");
			if (ID.HasValue)
            {
                strSql.Append(" AND [ID] = @ID ");
                var sqlParam = new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16); 
                sqlParam.Value = ID;
                sqlParams.Add(sqlParam);
            }

            // A Company that is null, empty or whitespace adds no condition.
            if (!string.IsNullOrWhiteSpace(Company))
            {
                // Matches the company itself or any value that starts with it followed by a colon.
                // For example "A01" matches "A01" and "A01:B02" but not "A012".
                strSql.Append(" AND ([Company] like @Company+':%'  OR [Company]=@Company ) ");
                var sqlParam = new SqlParameter("@Company", SqlDbType.VarChar, 32);
                sqlParam.Value = Company;
                sqlParams.Add(sqlParam);
            }

			if (Year.HasValue)
            {
                strSql.Append(" AND [Year] = @Year ");
                var sqlParam = new SqlParameter("@Year", SqlDbType.Int,4); 
                sqlParam.Value = Year;
                sqlParams.Add(sqlParam);
            }

			// Creator is filtered only when IsSearchCreator is true; a blank Creator then matches
			// NULL creators, which is how GetModelPara stores blank ones, and any other value is a
			// LIKE pattern with no wildcards added, so "ab%" matches creators starting with "ab".
			if (IsSearchCreator)
            {
                if (string.IsNullOrWhiteSpace(Creator))
                {
                    strSql.Append(" AND [Creator] is null ");
                }
                else
                {
                    strSql.Append(" AND [Creator] like @Creator ");
                    var sqlParam = new SqlParameter("@Creator", SqlDbType.VarChar, 32);
                    sqlParam.Value = Creator;
                    sqlParams.Add(sqlParam);
                }
            }
            // With IsSearchAddDate set, a missing AddDate matches only NULL dates, and a given one
            // must equal the stored datetime exactly, time of day included.
            if (IsSearchAddDate)
            {
                if (AddDate.HasValue)
                {
                    strSql.Append(" AND [AddDate] = @AddDate ");
                    var sqlParam = new SqlParameter("@AddDate", SqlDbType.DateTime);
                    sqlParam.Value = AddDate;
                    sqlParams.Add(sqlParam);
                }
                else
                {
                    strSql.Append(" AND [AddDate] is null ");
                }
            }
            // Without DelSign, rows with any DelSign value are returned.
            if (DelSign.HasValue)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                var sqlParam = new SqlParameter("@DelSign", SqlDbType.Int, 4);
                sqlParam.Value = DelSign;
                sqlParams.Add(sqlParam);
            }
            // With IsSearchName set, a blank Name matches only NULL names; without the flag Name
            // is ignored.
            if (IsSearchName)
            {
                if (string.IsNullOrWhiteSpace(Name))
                {
                    strSql.Append(" AND [Name] is null ");
                }
                else
                {
                    strSql.Append(" AND [Name] like @Name ");
                    var sqlParam = new SqlParameter("@Name", SqlDbType.NVarChar, 64);
                    sqlParam.Value = Name;
                    sqlParams.Add(sqlParam);
                }
            }
            // The two form id filters put the unwrapped Guid in SqlValue, while the other filters
            // assign the nullable value to Value; both bind the same Guid.
            if (ViewFormId.HasValue)
            {
                strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                var sqlParam = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ViewFormId.Value };
                sqlParams.Add(sqlParam);
            }
            if (EditFormId.HasValue)
            {
                strSql.Append(" AND [EditFormId] = @EditFormId ");
                var sqlParam = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = EditFormId.Value };
                sqlParams.Add(sqlParam);
            }
            // Compares with = after casting both sides to nvarchar(max); SQL Server cannot
            // compare xml values directly.
            if (!string.IsNullOrWhiteSpace(ExtendData))
            {
                strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                var sqlParam = new SqlParameter("@ExtendData", SqlDbType.Xml, -1) { SqlValue = ExtendData };
                sqlParams.Add(sqlParam);
            }
            // AuditState is compared with equality; when it is not given, rows in every audit
            // state are returned.
            if (AuditState.HasValue)
            {
                strSql.Append(" AND [AuditState] = @AuditState ");
                var sqlParam = new SqlParameter("@AuditState", SqlDbType.Int, 4);
                sqlParam.Value = AuditState;
                sqlParams.Add(sqlParam);
            }
            // One array is built and passed to both DoPageInfo and ExecuteDataTable, so the paged
            // text runs with the same parameter names that were appended above.
            var arrSqlParams = sqlParams.ToArray();
            var strOrder = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, arrSqlParams, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strOrder, arrSqlParams, CommandType.Text);
			// Each row becomes a new T, which the new() constraint on Search allows.
			return Model.Requirement.RequireSpecialApplication.DataTableToArray<T>(dt);
		}

        /// <summary>
        /// 搜索公司
        /// </summary>      
        public DataTable GetCompany(string customerToken, int year, string Company)
        {
            var strSql = new StringBuilder();
            // Only approved rows (AuditState = 1) for the given year are returned, covering the
            // company and its colon-prefixed sub-entries, with each value listed once.
            strSql.Append("select distinct Company  from [tdTraMS_RequireSpecialApplication]  where Year = @Year  and AuditState = 1 and (Company = @Company Or Company like @Company+':%')");
            // Both parameters are bound with no blank check, so the query runs for whatever year
            // and Company are passed.
            var sqlParams = new List<SqlParameter>();
            sqlParams.Add(new SqlParameter("@Year", SqlDbType.Int,4) { Value = year });
            sqlParams.Add(new SqlParameter("@Company", SqlDbType.VarChar, 32) { Value = Company });
            // Unlike Search, this passes the list itself rather than an array, and applies no
            // paging, so all matching companies come back in one table.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), sqlParams, CommandType.Text);
        }
        #endregion  BasicMethod
    }
}
