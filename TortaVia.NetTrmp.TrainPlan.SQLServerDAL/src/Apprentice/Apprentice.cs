/*
 * Reads and writes rows of the tdTraMS_TrainApperntice_Apprentice table in the SQL Server database
 * that DBConnection.GetSqlHelper selects for a customer token. Add and Update both send the
 * parameter array built by GetModelPara against the fixed insertsql and updatesql statements, so
 * the two statements and that builder must agree on every parameter name. Delete and Search build
 * their own parameters. Search appends one clause per supplied filter, passes the text to the
 * helper for paging, then runs it and maps the resulting table into model objects. No state is
 * kept between calls apart from the two static statements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Apprentice
{
    /// <summary>
    /// Data access for apprentice records (师徒信息：徒弟), keyed by AppernticeID, per customer database. ExtendData is accepted but not filtered on.
    /// </summary>
    public class Apprentice : IApprentice
    {
        /// <summary>
        /// Lists twenty columns, each bound by name to a parameter from GetModelPara. Adding a
        /// column means adding it to the column list, the values list and GetModelPara, otherwise
        /// SQL Server rejects the command for an undeclared variable.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainApperntice_Apprentice]([AppernticeID],[ApplicationID],[UserName],[Name],[CompanyID],[Sex],[BornTime],[JoinTime],[Degree],[Political],[Job],[JLV],[Post],[Remark],[ExamApplicationID],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign]) values (@AppernticeID,@ApplicationID,@UserName,@Name,@CompanyID,@Sex,@BornTime,@JoinTime,@Degree,@Political,@Job,@JLV,@Post,@Remark,@ExamApplicationID,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign)";

        /// <summary>
        /// Sets every column except AppernticeID, which only locates the row. AddTime and Creator
        /// are rewritten too, so a caller must carry them over from the stored record, and any
        /// optional field left null on the model is written as NULL.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainApperntice_Apprentice] set [ApplicationID]=@ApplicationID,[UserName]=@UserName,[Name]=@Name,[CompanyID]=@CompanyID,[Sex]=@Sex,[BornTime]=@BornTime,[JoinTime]=@JoinTime,[Degree]=@Degree,[Political]=@Political,[Job]=@Job,[JLV]=@JLV,[Post]=@Post,[Remark]=@Remark,[ExamApplicationID]=@ExamApplicationID,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign WHERE [AppernticeID]=@AppernticeID";

        /// <summary>
        /// Shared by insert and update: every name here appears in both statements.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Apprentice model)
        {
            // The two IDs, AddTime and DelSign are sent as they are. Every other field goes
            // through (object)x ?? DBNull.Value, so a null on the model is written as SQL NULL.
            // For a nullable value such as ExamApplicationID, a null Guid? boxes to null and so
            // also becomes DBNull.
            SqlParameter[] list = new SqlParameter[]{
                new SqlParameter("@AppernticeID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = model.AppernticeID},
                new SqlParameter("@ApplicationID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = model.ApplicationID},
                new SqlParameter("@UserName", System.Data.SqlDbType.VarChar){SqlValue = (object)model.UserName ?? DBNull.Value},
                new SqlParameter("@Name", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Name ?? DBNull.Value},
                new SqlParameter("@CompanyID", System.Data.SqlDbType.VarChar){SqlValue = (object)model.CompanyID ?? DBNull.Value},
                new SqlParameter("@Sex", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Sex ?? DBNull.Value},
                new SqlParameter("@BornTime", System.Data.SqlDbType.DateTime){SqlValue = (object)model.BornTime ?? DBNull.Value},
                new SqlParameter("@JoinTime", System.Data.SqlDbType.DateTime){SqlValue = (object)model.JoinTime ?? DBNull.Value},
                new SqlParameter("@Degree", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Degree ?? DBNull.Value},
                new SqlParameter("@Political", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Political ?? DBNull.Value},
                new SqlParameter("@Job", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Job ?? DBNull.Value},
                new SqlParameter("@JLV", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.JLV ?? DBNull.Value},
                new SqlParameter("@Post", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Post ?? DBNull.Value},
                new SqlParameter("@Remark", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Remark ?? DBNull.Value},
                new SqlParameter("@ExamApplicationID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = (object)model.ExamApplicationID ?? DBNull.Value},
                new SqlParameter("@Creator", System.Data.SqlDbType.VarChar){SqlValue = (object)model.Creator ?? DBNull.Value},
                new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime){SqlValue = model.AddTime},
                new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime){SqlValue = (object)model.UpdateTime ?? DBNull.Value},
                new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar){SqlValue = (object)model.UpdatePerson ?? DBNull.Value},
                new SqlParameter("@DelSign", System.Data.SqlDbType.Int){SqlValue = model.DelSign}
            };
            return list;
        }

        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Apprentice model)
        {
            // A fresh array comes from GetModelPara on each call, so SqlParameter objects are
            // never shared between two commands.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Apprentice model)
        {
            // Matches on AppernticeID alone. If no row has that key, nothing changes and false
            // comes back; no row is inserted in its place.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Delete(string customerToken, Guid AppernticeID)
        {
            // Removes the row outright rather than changing DelSign, so afterwards it cannot be
            // found by Search with any DelSign filter.
            string sql = "DELETE FROM [tdTraMS_TrainApperntice_Apprentice] WHERE [AppernticeID]=@AppernticeID ";
            SqlParameter[] parameter = new SqlParameter[]
            {
                new SqlParameter("@AppernticeID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = AppernticeID}
            };
            // False when no row had that AppernticeID.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, parameter, CommandType.Text) > 0;
        }

        /// <summary>
        /// 按条件搜索（字符串条件用 like，通配符由调用方给出；null 表示不过滤）
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? AppernticeID, Guid? ApplicationID, string UserName, string Name, string CompanyID, string Sex, DateTime? BornTime, DateTime? JoinTime, string Degree, string Political, string Job, string JLV, string Post, string Remark, Guid? ExamApplicationID, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Apprentice, new()
        {
            StringBuilder sql = new StringBuilder();
            List<SqlParameter> pars = new List<SqlParameter>();
            // Starting from 1=1 lets every filter below begin with AND, whatever came before it.
            // With no filters supplied, the query covers the whole table, limited only by paging.
            sql.Append("SELECT * FROM [tdTraMS_TrainApperntice_Apprentice] WHERE 1=1 ");
            // Guid, int and date filters compare with =, while string filters use LIKE. Each
            // clause is appended together with its parameter, so the list holds exactly the names
            // used in the text. Example: ApplicationID = g and Name = "A%" yield "... WHERE 1=1
            // AND [ApplicationID] = @ApplicationID  AND [Name] like @Name " with two parameters,
            // in that order.
            if (AppernticeID.HasValue) { sql.Append(" AND [AppernticeID] = @AppernticeID "); pars.Add(new SqlParameter("@AppernticeID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = AppernticeID.Value}); }
            if (ApplicationID.HasValue) { sql.Append(" AND [ApplicationID] = @ApplicationID "); pars.Add(new SqlParameter("@ApplicationID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = ApplicationID.Value}); }
            if (UserName != null) { sql.Append(" AND [UserName] like @UserName "); pars.Add(new SqlParameter("@UserName", System.Data.SqlDbType.VarChar){SqlValue = UserName}); }
            if (Name != null) { sql.Append(" AND [Name] like @Name "); pars.Add(new SqlParameter("@Name", System.Data.SqlDbType.NVarChar){SqlValue = Name}); }
            if (CompanyID != null) { sql.Append(" AND [CompanyID] like @CompanyID "); pars.Add(new SqlParameter("@CompanyID", System.Data.SqlDbType.VarChar){SqlValue = CompanyID}); }
            if (Sex != null) { sql.Append(" AND [Sex] like @Sex "); pars.Add(new SqlParameter("@Sex", System.Data.SqlDbType.NVarChar){SqlValue = Sex}); }
            // Equality on DateTime includes the time of day, so a date-only argument matches only
            // rows whose stored time part is zero.
            if (BornTime.HasValue) { sql.Append(" AND [BornTime] = @BornTime "); pars.Add(new SqlParameter("@BornTime", System.Data.SqlDbType.DateTime){SqlValue = BornTime.Value}); }
            if (JoinTime.HasValue) { sql.Append(" AND [JoinTime] = @JoinTime "); pars.Add(new SqlParameter("@JoinTime", System.Data.SqlDbType.DateTime){SqlValue = JoinTime.Value}); }
            if (Degree != null) { sql.Append(" AND [Degree] like @Degree "); pars.Add(new SqlParameter("@Degree", System.Data.SqlDbType.NVarChar){SqlValue = Degree}); }
            if (Political != null) { sql.Append(" AND [Political] like @Political "); pars.Add(new SqlParameter("@Political", System.Data.SqlDbType.NVarChar){SqlValue = Political}); }
            if (Job != null) { sql.Append(" AND [Job] like @Job "); pars.Add(new SqlParameter("@Job", System.Data.SqlDbType.NVarChar){SqlValue = Job}); }
            if (JLV != null) { sql.Append(" AND [JLV] like @JLV "); pars.Add(new SqlParameter("@JLV", System.Data.SqlDbType.NVarChar){SqlValue = JLV}); }
            if (Post != null) { sql.Append(" AND [Post] like @Post "); pars.Add(new SqlParameter("@Post", System.Data.SqlDbType.NVarChar){SqlValue = Post}); }
            if (Remark != null) { sql.Append(" AND [Remark] like @Remark "); pars.Add(new SqlParameter("@Remark", System.Data.SqlDbType.NVarChar){SqlValue = Remark}); }
            if (ExamApplicationID.HasValue) { sql.Append(" AND [ExamApplicationID] = @ExamApplicationID "); pars.Add(new SqlParameter("@ExamApplicationID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = ExamApplicationID.Value}); }
            if (Creator != null) { sql.Append(" AND [Creator] like @Creator "); pars.Add(new SqlParameter("@Creator", System.Data.SqlDbType.VarChar){SqlValue = Creator}); }
            if (AddTime.HasValue) { sql.Append(" AND [AddTime] = @AddTime "); pars.Add(new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime){SqlValue = AddTime.Value}); }
            if (UpdateTime.HasValue) { sql.Append(" AND [UpdateTime] = @UpdateTime "); pars.Add(new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime){SqlValue = UpdateTime.Value}); }
            if (UpdatePerson != null) { sql.Append(" AND [UpdatePerson] like @UpdatePerson "); pars.Add(new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar){SqlValue = UpdatePerson}); }
            if (DelSign.HasValue) { sql.Append(" AND [DelSign] = @DelSign "); pars.Add(new SqlParameter("@DelSign", System.Data.SqlDbType.Int){SqlValue = DelSign.Value}); }
            // ViewFormId and EditFormId can be filtered here, but neither insertsql nor updatesql
            // sets them.
            if (ViewFormId.HasValue) { sql.Append(" AND [ViewFormId] = @ViewFormId "); pars.Add(new SqlParameter("@ViewFormId", System.Data.SqlDbType.UniqueIdentifier){SqlValue = ViewFormId.Value}); }
            if (EditFormId.HasValue) { sql.Append(" AND [EditFormId] = @EditFormId "); pars.Add(new SqlParameter("@EditFormId", System.Data.SqlDbType.UniqueIdentifier){SqlValue = EditFormId.Value}); }

            // The same array goes to both DoPageInfo and ExecuteDataTable, so the paged text that
            // DoPageInfo returns has to keep using these parameter names.
            SqlParameter[] parameters = pars.ToArray();
            string newsql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sql, parameters, pageInfo);
            // Runs the rewritten text rather than the StringBuilder, so paging from pageInfo
            // applies to the rows returned.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(newsql, parameters, CommandType.Text);
            // The table is mapped through the base model's DataTableToList, so a derived T gets
            // its columns filled the way that method fills them.
            return TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Apprentice.DataTableToList<T>(dt);
        }
    }
}
