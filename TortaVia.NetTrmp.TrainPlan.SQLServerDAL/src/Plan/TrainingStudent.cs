/*
 * Reads and writes training-student rows in the SQL Server table tdTraMS_Plan_TrainingStudent for
 * the database that DBConnection.GetSqlHelper picks from the customer token. Add and Update share
 * the seven parameters built by GetModelPara, run the fixed SqlInsert or SqlUpdate text, and
 * report success when the affected-row count is above zero. Delete works by StudentId alone.
 * Search builds an AND-joined WHERE clause from only the filters that are supplied, lets
 * SqlHelper_Extend.DoPageInfo wrap it for paging, runs it and maps each row into a new T.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using System.Data.SqlClient;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Plan
{
    /// <summary>
    /// 培训计划中心/培训计划/培训学员
    /// </summary>
    public class TrainingStudent : ITrainingStudent
    {

        /// <summary>
        /// 更新模型数据到SqlParameter
        /// </summary>
        /// <param name="model">模型数据</param>
        /// <returns></returns>
        public static List<SqlParameter> GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Plan.TrainingStudent model)
        {
            // Each parameter name matches a placeholder in both SqlInsert and SqlUpdate, so one
            // list serves both statements. Renaming a parameter here means changing both SQL
            // strings as well.
            var paramList = new List<SqlParameter>()
            {
                            new SqlParameter("@StudentId", SqlDbType.UniqueIdentifier){ SqlValue= model.StudentId},//学员ID
            new SqlParameter("@PlanId", SqlDbType.UniqueIdentifier){ SqlValue= model.PlanId},//培训计划
            new SqlParameter("@Username", SqlDbType.VarChar){ SqlValue= model.Username},//用户名
            new SqlParameter("@Name", SqlDbType.VarChar){ SqlValue= model.Name},//学员名
            new SqlParameter("@Source", SqlDbType.Int){ SqlValue= model.Source},//来源
            new SqlParameter("@Year", SqlDbType.Int){ SqlValue= model.Year},//年份
            new SqlParameter("@Months", SqlDbType.Int){ SqlValue= model.Months},
                
            };

            // A new list is built on every call, so callers may add to it without affecting later
            // calls.
            return paramList;
        }

        public static string SqlInsert { get; } = "INSERT INTO [tdTraMS_Plan_TrainingStudent]([StudentId],[PlanId],[Username],[Name],[Source],[Year],[Months]) VALUES (@StudentId,@PlanId,@Username,@Name,@Source,@Year,@Months)";

        /// <summary>
        /// 增加模型数据
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="model">数据模型</param>
        /// <returns></returns>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.TrainingStudent model)
        {
            var param = GetModelPara(model);
            // The helper's ExecuteNonQuery result is taken as a row count, so the method returns
            // true only when at least one row was inserted.
            var n = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(SqlInsert, param, CommandType.Text);
            return n > 0;
        }

        /// <summary>
        /// StudentId and PlanId appear only in the WHERE clause, so this pair selects the row and
        /// can't be changed through Update. If no row has both values, nothing is written and
        /// Update returns false.
        /// </summary>
        public static string SqlUpdate { get; } = "UPDATE [tdTraMS_Plan_TrainingStudent] SET [Username]=@Username,[Name]=@Name,[Source]=@Source,[Year]=@Year,[Months]=@Months WHERE [StudentId]=@StudentId AND [PlanId]=@PlanId";

        /// <summary>
        /// 修改模型数据
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="model">数据模型</param>
        /// <returns></returns>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.TrainingStudent model)
        {
            var param = GetModelPara(model);
            var n = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(SqlUpdate, param, CommandType.Text);
            return n > 0;
        }


        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="StudentId">学员ID</param>
        /// <returns>成功/失败：true/false</returns>
        public bool Delete(string customerToken, Guid StudentId)
        {
            // The delete text is fixed, so the builder only holds the single statement that is
            // appended below.
            StringBuilder sBuilder = new StringBuilder();

            // With no SqlDbType given, the parameter type is inferred from the Guid value, which
            // gives UniqueIdentifier.
            SqlParameter[] paras = new SqlParameter[]
            {
                new SqlParameter("@StudentId", StudentId),

            };

            // Only StudentId is matched, so every row for that student is removed, whatever its
            // PlanId.
            sBuilder.Append("delete [tdTraMS_Plan_TrainingStudent] where [StudentId] = @StudentId " );

            int i = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sBuilder.ToString(), paras, CommandType.Text);

            return i > 0;
        }


        /// <summary>
        /// 获取列表项目
        /// </summary>
        /// <typeparam name="T">模型类型</typeparam>
        /// <param name="customerToken">客户标记</param>
        /// <param name="StudentId">学员ID</param>
        /// <param name="PlanId">培训计划</param>
        /// <param name="Username">用户名</param>
        /// <param name="Name">学员名</param>
        /// <param name="Source">来源</param>
        /// <param name="Year">年份</param>
        /// <param name="Months">月份</param>
        /// <param name="SearchText">搜索文本</param>
        /// <param name="pageInfo">分页情况 为Null 时，不分页，直接返回全部</param>
        /// <returns>模型列表</returns>
        public List<T> Search<T>(string customerToken, Guid? StudentId,Guid? PlanId,string Username,string Name,int? Source,int? Year,int? Months,string SearchText,PageInfo pageInfo = null) where T:TortaVia.NetTrmp.TrainPlan.Model.Plan.TrainingStudent, new()
        {
            // strLst and paramLst grow together. Each condition added to strLst gets the parameter
            // it refers to in paramLst.
            List<string> strLst = new List<string>();
            List<SqlParameter> paramLst = new List<SqlParameter>();

            // A null filter is skipped entirely rather than matched against NULL in the column.
            if (StudentId != null)
            {
                strLst.Add("[StudentId]=@StudentId");
                paramLst.Add(new SqlParameter("@StudentId", SqlDbType.UniqueIdentifier) { SqlValue = StudentId });
            }
            if (PlanId != null)
            {
                strLst.Add("[PlanId]=@PlanId");
                paramLst.Add(new SqlParameter("@PlanId", SqlDbType.UniqueIdentifier) { SqlValue = PlanId });
            }
            // Username and Name use exact equality. Null or empty strings add no condition.
            if (!string.IsNullOrEmpty(Username))
            {
                strLst.Add("[Username]=@Username");
                paramLst.Add(new SqlParameter("@Username", SqlDbType.VarChar) { SqlValue = Username });
            }
            if (!string.IsNullOrEmpty(Name))
            {
                strLst.Add("[Name]=@Name");
                paramLst.Add(new SqlParameter("@Name", SqlDbType.VarChar) { SqlValue = Name });
            }
            if (Source != null)
            {
                strLst.Add("[Source]=@Source");
                paramLst.Add(new SqlParameter("@Source", SqlDbType.Int) { SqlValue = Source });
            }
            if (Year != null)
            {
                strLst.Add("[Year]=@Year");
                paramLst.Add(new SqlParameter("@Year", SqlDbType.Int) { SqlValue = Year });
            }
            if (Months != null)
            {
                // Months is tested as a bit mask: T-SQL evaluates & before the comparison. For
                // example, a stored 6 (binary 110) with @Months 4 gives 4 > 0 and matches, while
                // @Months 1 gives 0 and does not.
                strLst.Add("[Months] & @Months >0");
                paramLst.Add(new SqlParameter("@Months", SqlDbType.Int) { SqlValue = Months });
            }
            if (!string.IsNullOrEmpty(SearchText))
            {
                strLst.Add(" ( [Username] LIKE @SearchText OR [Name] LIKE @SearchText ) ");
                // The text is wrapped in % on both sides, so it matches anywhere in Username or
                // Name. One parameter feeds both LIKE tests. Any % or _ inside SearchText also
                // acts as a wildcard.
                paramLst.Add(new SqlParameter("@SearchText", SqlDbType.VarChar) { SqlValue = "%" + SearchText + "%" });
            }

            var SB = new StringBuilder();
            SB.Append("SELECT * FROM [tdTraMS_Plan_TrainingStudent]");

            // With no filters the query has no WHERE clause and selects every row.
            if (strLst.Count > 0) 
            {
                SB.Append(" WHERE ");
                SB.Append(string.Join(" AND ", strLst));
            }

            // The same parameter array goes to DoPageInfo and to the execution, so the paged SQL
            // can refer to every @name added above.
            var paramsLikeDin = paramLst.ToArray();
            //将sql语句和page信息传入，返回最终经过拼接后，带top的sql语句
            string sql_Page = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), SB, paramsLikeDin, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql_Page, paramsLikeDin, CommandType.Text);
            return dt.AsEnumerable().Select(item => {
                // Field<int> and Field<Guid> need non-NULL values in Months, Source, Year, PlanId
                // and StudentId. A NULL there raises InvalidCastException when the list is built.
                var t = new T()
                {
                    Months = item.Field<int>("Months"),
                    Name = item.Field<string>("Name"),
                    PlanId = item.Field<Guid>("PlanId"),
                    Source = item.Field<int>("Source"),
                    StudentId = item.Field<Guid>("StudentId"),
                    Username = item.Field<string>("Username"),
                    Year = item.Field<int>("Year"),
                };
                return t;
            }).ToList();
        }
    }
}
