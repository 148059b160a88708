/*
 * Reads and writes rows of the tdTraMS_PlanCost_Teacher table, one row per teacher entry with its
 * project, period, course, hours, cost and teacher details. Add, Update and AddList all take their
 * values from GetModelPara, whose parameter names must match both insertsql and updatesql. Search
 * builds a WHERE clause from whichever filters are non-null and passes it, with its parameters, to
 * SqlHelper_Extend.DoPageInfo for paging. It then maps the resulting table to models. Each method
 * resolves its database helper from customerToken, and the class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanCost;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanCost
{
    /// <summary>
    /// 课程的授课老师（Course 的事务保存中与课程一起写入）
    /// </summary>
    public class Teacher : ITeacher
    {
        /// <summary>
        /// Lists all 21 columns in the same order as the parameters built by GetModelPara, so a
        /// column added here needs a matching parameter there.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_PlanCost_Teacher]([Id],[Year],[ProjType],[ProjId],[Period],[CourseId],[ClassHour],[Cost],[ISExternal],[TeacherId],[TeacherName],[JobTitle],[Job],[Qualification],[TeacherType],[TeacherLevel],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@Id,@Year,@ProjType,@ProjId,@Period,@CourseId,@ClassHour,@Cost,@ISExternal,@TeacherId,@TeacherName,@JobTitle,@Job,@Qualification,@TeacherType,@TeacherLevel,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";

        /// <summary>
        /// Creator and CreateTime are not in the SET list, so an update keeps the values stored at
        /// insert even though GetModelPara still supplies those two parameters. Rows are matched on
        /// Id alone.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_PlanCost_Teacher] set [Year]=@Year,[ProjType]=@ProjType,[ProjId]=@ProjId,[Period]=@Period,[CourseId]=@CourseId,[ClassHour]=@ClassHour,[Cost]=@Cost,[ISExternal]=@ISExternal,[TeacherId]=@TeacherId,[TeacherName]=@TeacherName,[JobTitle]=@JobTitle,[Job]=@Job,[Qualification]=@Qualification,[TeacherType]=@TeacherType,[TeacherLevel]=@TeacherLevel,[DeleteSign]=@DeleteSign,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime where [Id]=@Id";

        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher model)
        {
            // A new array is built on each call, so every statement in AddList gets parameters of
            // its own, since an SqlParameter can belong to only one parameter collection at a
            // time. Fields coalesced with DBNull.Value are stored as NULL when null. Id, Year,
            // ProjType, ProjId, Period, ClassHour, Cost, ISExternal, DeleteSign and CreateTime are
            // passed as they are.
            return new SqlParameter[]
            {
                new SqlParameter("@Id", SqlDbType.UniqueIdentifier){ SqlValue=model.Id},
                new SqlParameter("@Year", SqlDbType.Int){ SqlValue=model.Year},
                new SqlParameter("@ProjType", SqlDbType.Int){ SqlValue=model.ProjType},
                new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier){ SqlValue=model.ProjId},
                new SqlParameter("@Period", SqlDbType.Int){ SqlValue=model.Period},
                new SqlParameter("@CourseId", SqlDbType.UniqueIdentifier){ SqlValue=(object)model.CourseId??DBNull.Value},
                new SqlParameter("@ClassHour", SqlDbType.Decimal){ SqlValue=model.ClassHour},
                new SqlParameter("@Cost", SqlDbType.Decimal){ SqlValue=model.Cost},
                new SqlParameter("@ISExternal", SqlDbType.Int){ SqlValue=model.ISExternal},
                new SqlParameter("@TeacherId", SqlDbType.VarChar){ SqlValue=(object)model.TeacherId??DBNull.Value},
                new SqlParameter("@TeacherName", SqlDbType.NVarChar){ SqlValue=(object)model.TeacherName??DBNull.Value},
                new SqlParameter("@JobTitle", SqlDbType.NVarChar){ SqlValue=(object)model.JobTitle??DBNull.Value},
                new SqlParameter("@Job", SqlDbType.NVarChar){ SqlValue=(object)model.Job??DBNull.Value},
                new SqlParameter("@Qualification", SqlDbType.NVarChar){ SqlValue=(object)model.Qualification??DBNull.Value},
                new SqlParameter("@TeacherType", SqlDbType.UniqueIdentifier){ SqlValue=(object)model.TeacherType??DBNull.Value},
                new SqlParameter("@TeacherLevel", SqlDbType.UniqueIdentifier){ SqlValue=(object)model.TeacherLevel??DBNull.Value},
                new SqlParameter("@DeleteSign", SqlDbType.Int){ SqlValue=model.DeleteSign},
                new SqlParameter("@Creator", SqlDbType.VarChar){ SqlValue=(object)model.Creator??DBNull.Value},
                new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue=model.CreateTime},
                new SqlParameter("@UpdateUser", SqlDbType.VarChar){ SqlValue=(object)model.UpdateUser??DBNull.Value},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue=(object)model.UpdateTime??DBNull.Value},
            };
        }

        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher model)
        {
            // The result is true only when the helper reports at least one affected row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher model)
        {
            // Returns false when no row has the model's Id, in which case nothing is changed.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        public bool Delete(string customerToken, Guid Id)
        {
            // Removes the row physically and leaves DeleteSign untouched. Returns false when the
            // Id does not exist.
            var paras = new[] { new SqlParameter("@Id", SqlDbType.UniqueIdentifier) { SqlValue = Id } };
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery("DELETE FROM [tdTraMS_PlanCost_Teacher] WHERE [Id]=@Id", paras) > 0;
        }

        public List<T> Search<T>(string customerToken, Guid? Id, int? Year, int? ProjType, Guid? ProjId, int? Period, Guid? CourseId, decimal? ClassHour, decimal? Cost, int? ISExternal, string TeacherId, string TeacherName, string JobTitle, string Job, string Qualification, Guid? TeacherType, Guid? TeacherLevel, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher, new()
        {
            // WHERE 1=1 lets every filter start with AND whatever combination of arguments is
            // null. With all filters null, every row is returned, including rows flagged by
            // DeleteSign.
            var strSql = new StringBuilder("SELECT * FROM [tdTraMS_PlanCost_Teacher] WHERE 1=1 ");
            var sp = new List<SqlParameter>();
            // A null argument means no filter; strings compare with like as passed (no % added).
            void Filter(string column, string op, SqlDbType type, object value)
            {
                // Each parameter is named after its column, and each column is filtered at most
                // once, so names never repeat. Example: ProjId set and TeacherName "%a%" give "...
                // WHERE 1=1 AND [ProjId] = @ProjId AND [TeacherName] like @TeacherName" with two
                // parameters.
                strSql.Append($" AND [{column}] {op} @{column} ");
                sp.Add(new SqlParameter("@" + column, type) { SqlValue = value });
            }
            if (Id != null) Filter("Id", "=", SqlDbType.UniqueIdentifier, Id.Value);
            if (Year != null) Filter("Year", "=", SqlDbType.Int, Year.Value);
            if (ProjType != null) Filter("ProjType", "=", SqlDbType.Int, ProjType.Value);
            if (ProjId != null) Filter("ProjId", "=", SqlDbType.UniqueIdentifier, ProjId.Value);
            if (Period != null) Filter("Period", "=", SqlDbType.Int, Period.Value);
            if (CourseId != null) Filter("CourseId", "=", SqlDbType.UniqueIdentifier, CourseId.Value);
            // ClassHour and Cost are compared for exact equality, so the filter value must equal
            // the stored decimal.
            if (ClassHour != null) Filter("ClassHour", "=", SqlDbType.Decimal, ClassHour.Value);
            if (Cost != null) Filter("Cost", "=", SqlDbType.Decimal, Cost.Value);
            if (ISExternal != null) Filter("ISExternal", "=", SqlDbType.Int, ISExternal.Value);
            if (TeacherId != null) Filter("TeacherId", "like", SqlDbType.VarChar, TeacherId);
            if (TeacherName != null) Filter("TeacherName", "like", SqlDbType.NVarChar, TeacherName);
            if (JobTitle != null) Filter("JobTitle", "like", SqlDbType.NVarChar, JobTitle);
            if (Job != null) Filter("Job", "like", SqlDbType.NVarChar, Job);
            if (Qualification != null) Filter("Qualification", "like", SqlDbType.NVarChar, Qualification);
            if (TeacherType != null) Filter("TeacherType", "=", SqlDbType.UniqueIdentifier, TeacherType.Value);
            if (TeacherLevel != null) Filter("TeacherLevel", "=", SqlDbType.UniqueIdentifier, TeacherLevel.Value);
            if (DeleteSign != null) Filter("DeleteSign", "=", SqlDbType.Int, DeleteSign.Value);
            if (Creator != null) Filter("Creator", "like", SqlDbType.VarChar, Creator);
            if (CreateTime != null) Filter("CreateTime", "=", SqlDbType.DateTime, CreateTime.Value);
            if (UpdateUser != null) Filter("UpdateUser", "like", SqlDbType.VarChar, UpdateUser);
            if (UpdateTime != null) Filter("UpdateTime", "=", SqlDbType.DateTime, UpdateTime.Value);
            var spAry = sp.ToArray();
            // The helper is fetched once and used both to build the paging SQL and to run it.
            var helper = DBConnection.GetSqlHelper(customerToken);
            // The same parameter array goes to the paging step and to the execution, so the names
            // appended by Filter are the ones the paged statement runs with.
            string sql = SqlHelper_Extend.DoPageInfo(helper, strSql, spAry, pageInfo);
            return TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher.DataTableToList<T>(helper.ExecuteDataTable(sql, spAry));
        }

        /// <summary>
        /// 批量添加（一个事务）
        /// </summary>
        public bool AddList(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher> teachers)
        {
            // sqlList and paralist are filled in step, so the statement at each index runs with
            // the parameter array at the same index. An empty list leaves both empty.
            var sqlList = new List<string>();
            var paralist = new List<SqlParameter[]>();
            foreach (var teacher in teachers)
            {
                sqlList.Add(insertsql);
                paralist.Add(GetModelPara(teacher));
            }
            // This calls ExeMulitSqlWithTrans on the helper itself, passing only the statement and
            // parameter lists.
            return DBConnection.GetSqlHelper(customerToken).ExeMulitSqlWithTrans(sqlList, paralist);
        }
    }
}
