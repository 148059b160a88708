/*
 * Reads and writes external teacher rows in tdTraMS_Teacher_Extemal. Add and Update share the
 * parameter set built by GetModelPara, and Delete removes the row itself. Search passes its
 * arguments to SearchList with a null Company, so it never filters by entering unit. SearchList
 * adds one condition per non-null argument, maps teacherState and isFilter onto AuditState, and
 * pages the result through SqlHelper_Extend.DoPageInfo before turning the table into models.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Teacher;
using ExtemalModel = TortaVia.NetTrmp.TrainPlan.Model.Teacher.Extemal;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Teacher
{
    /// <summary>
    /// 数据访问类:外部教师 [tdTraMS_Teacher_Extemal]
    /// </summary>
    public class Extemal : IExtemal
    {
        #region SQL
        public static readonly string insertsql = "insert into [tdTraMS_Teacher_Extemal]([ExTeacherID],[RealName],[IDCard],[Sex],[Degree],[JobTitle],[Job],[Strength],[Qualification],[CompanyName],[ClassHourStandard],[BankAccount],[Telephone],[FileName],[YearInfo],[MonthInfo],[AuditState],[FileID],[ViewFormId],[EditFormId],[ExtendData],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[TeCompayId]) values (@ExTeacherID,@RealName,@IDCard,@Sex,@Degree,@JobTitle,@Job,@Strength,@Qualification,@CompanyName,@ClassHourStandard,@BankAccount,@Telephone,@FileName,@YearInfo,@MonthInfo,@AuditState,@FileID,@ViewFormId,@EditFormId,@ExtendData,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@TeCompayId)";
        /// <summary>
        /// Overwrites every column except ExTeacherID from the model, including Creator and
        /// CreateTime, so the model passed in must carry those values unchanged.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_Teacher_Extemal] set [RealName]=@RealName,[IDCard]=@IDCard,[Sex]=@Sex,[Degree]=@Degree,[JobTitle]=@JobTitle,[Job]=@Job,[Strength]=@Strength,[Qualification]=@Qualification,[CompanyName]=@CompanyName,[ClassHourStandard]=@ClassHourStandard,[BankAccount]=@BankAccount,[Telephone]=@Telephone,[FileName]=@FileName,[YearInfo]=@YearInfo,[MonthInfo]=@MonthInfo,[AuditState]=@AuditState,[FileID]=@FileID,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[TeCompayId]=@TeCompayId WHERE [ExTeacherID]=@ExTeacherID";
        #endregion

        public static SqlParameter[] GetModelPara(ExtemalModel model)
        {
            // Turns null into DBNull.Value for reference and nullable fields; YearInfo, MonthInfo,
            // AuditState, ViewFormId, EditFormId, DeleteSign and CreateTime are passed as they
            // are.
            object N(object v) => v ?? DBNull.Value;
            return new SqlParameter[]
            {
                new SqlParameter("@ExTeacherID", SqlDbType.UniqueIdentifier){ SqlValue=model.ExTeacherID},
                new SqlParameter("@RealName", SqlDbType.NVarChar){ SqlValue=N(model.RealName)},
                new SqlParameter("@IDCard", SqlDbType.VarChar){ SqlValue=N(model.IDCard)},
                new SqlParameter("@Sex", SqlDbType.NVarChar){ SqlValue=N(model.Sex)},
                new SqlParameter("@Degree", SqlDbType.NVarChar){ SqlValue=N(model.Degree)},
                new SqlParameter("@JobTitle", SqlDbType.NVarChar){ SqlValue=N(model.JobTitle)},
                new SqlParameter("@Job", SqlDbType.NVarChar){ SqlValue=N(model.Job)},
                new SqlParameter("@Strength", SqlDbType.NVarChar){ SqlValue=N(model.Strength)},
                new SqlParameter("@Qualification", SqlDbType.NVarChar){ SqlValue=N(model.Qualification)},
                new SqlParameter("@CompanyName", SqlDbType.NVarChar){ SqlValue=N(model.CompanyName)},
                new SqlParameter("@ClassHourStandard", SqlDbType.Float){ SqlValue=N(model.ClassHourStandard)},
                new SqlParameter("@BankAccount", SqlDbType.VarChar){ SqlValue=N(model.BankAccount)},
                new SqlParameter("@Telephone", SqlDbType.VarChar){ SqlValue=N(model.Telephone)},
                new SqlParameter("@FileName", SqlDbType.NVarChar){ SqlValue=N(model.FileName)},
                new SqlParameter("@YearInfo", SqlDbType.Int){ SqlValue=model.YearInfo},
                new SqlParameter("@MonthInfo", SqlDbType.Int){ SqlValue=model.MonthInfo},
                new SqlParameter("@AuditState", SqlDbType.Int){ SqlValue=model.AuditState},
                new SqlParameter("@FileID", SqlDbType.UniqueIdentifier){ SqlValue=N(model.FileID)},
                new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier){ SqlValue=model.ViewFormId},
                new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier){ SqlValue=model.EditFormId},
                new SqlParameter("@ExtendData", SqlDbType.Xml){ SqlValue=N(model.ExtendData)},
                new SqlParameter("@DeleteSign", SqlDbType.Int){ SqlValue=model.DeleteSign},
                new SqlParameter("@Creator", SqlDbType.VarChar){ SqlValue=N(model.Creator)},
                new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue=model.CreateTime},
                new SqlParameter("@UpdateUser", SqlDbType.VarChar){ SqlValue=N(model.UpdateUser)},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue=N(model.UpdateTime)},
                new SqlParameter("@TeCompayId", SqlDbType.VarChar){ SqlValue=N(model.TeCompayId)},
            };
        }

        /// <summary>
        /// Returns true when the insert affected at least one row.
        /// </summary>
        public bool Add(string customerToken, ExtemalModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// Returns false when no row has the model's ExTeacherID.
        /// </summary>
        public bool Update(string customerToken, ExtemalModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// Removes the row physically; DeleteSign is left alone, so Search cannot find the row
        /// afterwards even with DeleteSign given.
        /// </summary>
        public bool Delete(string customerToken, Guid ExTeacherID)
        {
            var sql = "DELETE FROM [tdTraMS_Teacher_Extemal] WHERE [ExTeacherID]=@ExTeacherID";
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, new[] { new SqlParameter("@ExTeacherID", SqlDbType.UniqueIdentifier) { SqlValue = ExTeacherID } }) > 0;
        }

        public List<T> Search<T>(string customerToken, Guid? ExTeacherID, string RealName, string IDCard, string Sex, string Degree, string JobTitle, string Job, string Strength, string Qualification, string CompanyName, decimal? ClassHourStandard, string BankAccount, string Telephone, string FileName, int? YearInfo, int? MonthInfo, int? AuditState, Guid? FileID, Guid? ViewFormId, Guid? EditFormId, string ExtendData, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? teacherState, bool? isFilter, PageInfo pageInfo) where T : ExtemalModel, new()
        {
            // Company is passed as null, so this overload never adds the TeCompayId condition.
            return SearchList<T>(customerToken, ExTeacherID, RealName, IDCard, Sex, Degree, JobTitle, Job, Strength, Qualification, CompanyName, ClassHourStandard, BankAccount, Telephone, FileName, YearInfo, MonthInfo, AuditState, FileID, ViewFormId, EditFormId, ExtendData, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, teacherState, isFilter, null, pageInfo);
        }

        /// <summary>
        /// teacherState 10 keeps the teachers whose audit has passed (usable for courses), any other
        /// value is an AuditState; isFilter true leaves out teachers never submitted for audit;
        /// Company is the id of the unit that entered the teacher (TeCompayId).
        /// </summary>
        public List<T> SearchList<T>(string customerToken, Guid? ExTeacherID, string RealName, string IDCard, string Sex, string Degree, string JobTitle, string Job, string Strength, string Qualification, string CompanyName, decimal? ClassHourStandard, string BankAccount, string Telephone, string FileName, int? YearInfo, int? MonthInfo, int? AuditState, Guid? FileID, Guid? ViewFormId, Guid? EditFormId, string ExtendData, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? teacherState, bool? isFilter, string Company, PageInfo pageInfo) where T : ExtemalModel, new()
        {
            // "WHERE 1=1" lets every condition begin with AND.
            var strSql = new StringBuilder("SELECT * FROM [tdTraMS_Teacher_Extemal] WHERE 1=1 ");
            var pList = new List<SqlParameter>();
            // A null argument adds no condition; text columns are matched with like.
            void Filter(string column, SqlDbType type, object value, bool like = false, string name = null)
            {
                if (value == null) return;
                name = name ?? column;
                strSql.Append($" AND [{column}] {(like ? "like" : "=")} @{name} ");
                pList.Add(new SqlParameter("@" + name, type) { SqlValue = value });
            }
            Filter("ExTeacherID", SqlDbType.UniqueIdentifier, ExTeacherID);
            // like conditions use the value as given and no % is added, so a value without
            // wildcards matches only equal text.
            Filter("RealName", SqlDbType.NVarChar, RealName, true);
            Filter("IDCard", SqlDbType.VarChar, IDCard, true);
            Filter("Sex", SqlDbType.NVarChar, Sex, true);
            Filter("Degree", SqlDbType.NVarChar, Degree, true);
            Filter("JobTitle", SqlDbType.NVarChar, JobTitle, true);
            Filter("Job", SqlDbType.NVarChar, Job, true);
            Filter("Strength", SqlDbType.NVarChar, Strength, true);
            Filter("Qualification", SqlDbType.NVarChar, Qualification, true);
            Filter("CompanyName", SqlDbType.NVarChar, CompanyName, true);
            // The decimal is sent with the Float type, so the comparison is made with the value
            // converted to float.
            Filter("ClassHourStandard", SqlDbType.Float, ClassHourStandard);
            Filter("BankAccount", SqlDbType.VarChar, BankAccount, true);
            Filter("Telephone", SqlDbType.VarChar, Telephone, true);
            Filter("FileName", SqlDbType.NVarChar, FileName, true);
            Filter("YearInfo", SqlDbType.Int, YearInfo);
            Filter("MonthInfo", SqlDbType.Int, MonthInfo);
            Filter("AuditState", SqlDbType.Int, AuditState);
            Filter("FileID", SqlDbType.UniqueIdentifier, FileID);
            Filter("ViewFormId", SqlDbType.UniqueIdentifier, ViewFormId);
            Filter("EditFormId", SqlDbType.UniqueIdentifier, EditFormId);
            // ExtendData is xml, which like does not take: it is matched as text.
            if (ExtendData != null) { strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) like @ExtendData "); pList.Add(new SqlParameter("@ExtendData", SqlDbType.NVarChar) { SqlValue = ExtendData }); }
            // Rows with any DeleteSign are returned when DeleteSign is null, because no condition
            // is added then.
            Filter("DeleteSign", SqlDbType.Int, DeleteSign);
            Filter("Creator", SqlDbType.VarChar, Creator, true);
            Filter("CreateTime", SqlDbType.DateTime, CreateTime);
            Filter("UpdateUser", SqlDbType.VarChar, UpdateUser, true);
            Filter("UpdateTime", SqlDbType.DateTime, UpdateTime);
            // teacherState 10 becomes AuditState = 1, another value is compared as it is, and null
            // adds nothing. When AuditState is also given, both conditions must hold, so
            // AuditState 2 with teacherState 10 returns no rows.
            Filter("AuditState", SqlDbType.Int, teacherState == 10 ? 1 : teacherState, name: "teacherState");
            // Only true adds the condition; false and null leave rows with AuditState 0 in the
            // result.
            if (isFilter == true) strSql.Append(" AND [AuditState]<>0 ");
            // Company is compared with '=', so only teachers entered by exactly that unit match
            // and units below it are not included.
            Filter("TeCompayId", SqlDbType.VarChar, Company);
            var parameters = pList.ToArray();
            var helper = DBConnection.GetSqlHelper(customerToken);
            // The same parameter array feeds the paging step and the query, so the paged text must
            // keep every @name added above.
            var dt = helper.ExecuteDataTable(SqlHelper_Extend.DoPageInfo(helper, strSql, parameters, pageInfo), parameters);
            return ExtemalModel.DataTableToList<T>(dt);
        }
    }
}
