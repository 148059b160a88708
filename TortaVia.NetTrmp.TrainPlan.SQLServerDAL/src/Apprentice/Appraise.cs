/*
 * Maps one apprenticeship's appraisal rows to SQL Server through the per-customer helper chosen by
 * customerToken. It offers single-row insert, update and delete by AppraiseID, plus a filtered
 * search. Insert and update share the parameters built by GetModelPara, whose names cover both
 * statements, and the statement text is public for reuse. Search appends an AND clause and a
 * parameter for each supplied filter to a WHERE 1=1 query, passes both to DoPageInfo, runs the
 * result and converts the rows to the requested model type.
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
    /// Data access for the mentor/company appraisal of an apprenticeship (师傅评语/单位评价), keyed by AppraiseID.
    /// </summary>
    public class Appraise : IAppraise
    {
        /// <summary>
        /// The column and value lists must stay aligned one to one with each other and with
        /// GetModelPara; TutorFees comes last in both.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainApperntice_Appraise]([AppraiseID],[ApplicationID],[MasterAppraise],[MasterAppraiseScore],[CompanyrAppraise],[CompanyrAppraiseScore],[AuditState],[IFQualified],[Remark],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[TutorFees]) values (@AppraiseID,@ApplicationID,@MasterAppraise,@MasterAppraiseScore,@CompanyrAppraise,@CompanyrAppraiseScore,@AuditState,@IFQualified,@Remark,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign,@TutorFees)";

        /// <summary>
        /// Besides the scores and texts, this rewrites ApplicationID, Creator and AddTime, so the
        /// model must hold the stored values for whatever is not being changed. The row is found by
        /// AppraiseID alone.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainApperntice_Appraise] set [ApplicationID]=@ApplicationID,[MasterAppraise]=@MasterAppraise,[MasterAppraiseScore]=@MasterAppraiseScore,[CompanyrAppraise]=@CompanyrAppraise,[CompanyrAppraiseScore]=@CompanyrAppraiseScore,[AuditState]=@AuditState,[IFQualified]=@IFQualified,[Remark]=@Remark,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign,[TutorFees]=@TutorFees WHERE [AppraiseID]=@AppraiseID";

        /// <summary>
        /// Shared by insert and update: every name here appears in both statements.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Appraise model)
        {
            // ApplicationID, the two scores, the texts and TutorFees are boxed with a DBNull
            // fallback, so a model without them stores NULL. AuditState, IFQualified, AddTime and
            // DelSign have no fallback and are sent as the model holds them.
            SqlParameter[] list = new SqlParameter[]{
                new SqlParameter("@AppraiseID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = model.AppraiseID},
                new SqlParameter("@ApplicationID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = (object)model.ApplicationID ?? DBNull.Value},
                new SqlParameter("@MasterAppraise", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.MasterAppraise ?? DBNull.Value},
                new SqlParameter("@MasterAppraiseScore", System.Data.SqlDbType.Decimal){SqlValue = (object)model.MasterAppraiseScore ?? DBNull.Value},
                new SqlParameter("@CompanyrAppraise", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.CompanyrAppraise ?? DBNull.Value},
                new SqlParameter("@CompanyrAppraiseScore", System.Data.SqlDbType.Decimal){SqlValue = (object)model.CompanyrAppraiseScore ?? DBNull.Value},
                new SqlParameter("@AuditState", System.Data.SqlDbType.Int){SqlValue = model.AuditState},
                new SqlParameter("@IFQualified", System.Data.SqlDbType.Int){SqlValue = model.IFQualified},
                new SqlParameter("@Remark", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Remark ?? DBNull.Value},
                new SqlParameter("@Creator", System.Data.SqlDbType.VarChar){SqlValue = (object)model.Creator ?? DBNull.Value},
                new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime){SqlValue = model.AddTime},
                new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime){SqlValue = (object)model.UpdateTime ?? DBNull.Value},
                new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar){SqlValue = (object)model.UpdatePerson ?? DBNull.Value},
                new SqlParameter("@DelSign", System.Data.SqlDbType.Int){SqlValue = model.DelSign},
                new SqlParameter("@TutorFees", System.Data.SqlDbType.Decimal){SqlValue = (object)model.TutorFees ?? DBNull.Value}
            };
            return list;
        }

        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Appraise model)
        {
            // Returns true when a row was inserted. Anything the helper throws passes straight to
            // the caller.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Appraise model)
        {
            // Returns false when no row has the model's AppraiseID; it never inserts.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Delete(string customerToken, Guid AppraiseID)
        {
            // Deletes this one appraisal row outright rather than changing DelSign; false means no
            // row matched.
            string sql = "DELETE FROM [tdTraMS_TrainApperntice_Appraise] WHERE [AppraiseID]=@AppraiseID ";
            SqlParameter[] parameter = new SqlParameter[]
            {
                new SqlParameter("@AppraiseID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = AppraiseID}
            };
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, parameter, CommandType.Text) > 0;
        }

        /// <summary>
        /// 按条件搜索（字符串条件用 like，通配符由调用方给出；null 表示不过滤）
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? AppraiseID, Guid? ApplicationID, string MasterAppraise, decimal? MasterAppraiseScore, string CompanyrAppraise, decimal? CompanyrAppraiseScore, int? AuditState, string Remark, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Appraise, new()
        {
            StringBuilder sql = new StringBuilder();
            List<SqlParameter> pars = new List<SqlParameter>();
            // Each supplied filter appends an AND clause after WHERE 1=1 together with a parameter
            // of the same name, so text and parameters stay in step.
            sql.Append("SELECT * FROM [tdTraMS_TrainApperntice_Appraise] WHERE 1=1 ");
            if (AppraiseID.HasValue) { sql.Append(" AND [AppraiseID] = @AppraiseID "); pars.Add(new SqlParameter("@AppraiseID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = AppraiseID.Value}); }
            if (ApplicationID.HasValue) { sql.Append(" AND [ApplicationID] = @ApplicationID "); pars.Add(new SqlParameter("@ApplicationID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = ApplicationID.Value}); }
            // like is used with the string as given, so the caller adds any %. Null skips the
            // filter, while an empty string matches only empty text.
            if (MasterAppraise != null) { sql.Append(" AND [MasterAppraise] like @MasterAppraise "); pars.Add(new SqlParameter("@MasterAppraise", System.Data.SqlDbType.NVarChar){SqlValue = MasterAppraise}); }
            // Scores compare with =, so the value must equal the stored decimal exactly.
            if (MasterAppraiseScore.HasValue) { sql.Append(" AND [MasterAppraiseScore] = @MasterAppraiseScore "); pars.Add(new SqlParameter("@MasterAppraiseScore", System.Data.SqlDbType.Decimal){SqlValue = MasterAppraiseScore.Value}); }
            if (CompanyrAppraise != null) { sql.Append(" AND [CompanyrAppraise] like @CompanyrAppraise "); pars.Add(new SqlParameter("@CompanyrAppraise", System.Data.SqlDbType.NVarChar){SqlValue = CompanyrAppraise}); }
            if (CompanyrAppraiseScore.HasValue) { sql.Append(" AND [CompanyrAppraiseScore] = @CompanyrAppraiseScore "); pars.Add(new SqlParameter("@CompanyrAppraiseScore", System.Data.SqlDbType.Decimal){SqlValue = CompanyrAppraiseScore.Value}); }
            if (AuditState.HasValue) { sql.Append(" AND [AuditState] = @AuditState "); pars.Add(new SqlParameter("@AuditState", System.Data.SqlDbType.Int){SqlValue = AuditState.Value}); }
            if (Remark != null) { sql.Append(" AND [Remark] like @Remark "); pars.Add(new SqlParameter("@Remark", System.Data.SqlDbType.NVarChar){SqlValue = Remark}); }
            if (Creator != null) { sql.Append(" AND [Creator] like @Creator "); pars.Add(new SqlParameter("@Creator", System.Data.SqlDbType.VarChar){SqlValue = Creator}); }
            if (AddTime.HasValue) { sql.Append(" AND [AddTime] = @AddTime "); pars.Add(new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime){SqlValue = AddTime.Value}); }
            if (UpdateTime.HasValue) { sql.Append(" AND [UpdateTime] = @UpdateTime "); pars.Add(new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime){SqlValue = UpdateTime.Value}); }
            if (UpdatePerson != null) { sql.Append(" AND [UpdatePerson] like @UpdatePerson "); pars.Add(new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar){SqlValue = UpdatePerson}); }
            // DelSign is filtered only when given, so rows with every DelSign value are returned
            // unless the caller passes one.
            if (DelSign.HasValue) { sql.Append(" AND [DelSign] = @DelSign "); pars.Add(new SqlParameter("@DelSign", System.Data.SqlDbType.Int){SqlValue = DelSign.Value}); }

            SqlParameter[] parameters = pars.ToArray();
            // DoPageInfo receives the built text and the parameter array, and the SQL it returns
            // is run with that same array.
            string newsql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(newsql, parameters, CommandType.Text);
            // DataTableToList on the Appraise model fills a list of the requested subtype T.
            return TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Appraise.DataTableToList<T>(dt);
        }
    }
}
