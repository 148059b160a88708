/*
 * Reads and writes rows of tdTraMS_TrainApperntice_PlanInfo through the SQL helper that
 * GetSqlHelper returns for the customer token. Add and Update both take their parameters from
 * GetModelPara, which binds each column by name, so both statement strings and that parameter list
 * must keep the same names. Search builds a WHERE clause from whichever filters are set, hands it
 * to DoPageInfo for paging, and turns the resulting rows into the requested model type. Delete
 * removes one row by ID.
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
    /// Data access for the stages of an apprenticeship training plan (培养计划阶段), keyed by ID.
    /// </summary>
    public class PlanInfo : IPlanInfo
    {
        /// <summary>
        /// Lists all 25 columns, so each insert writes a full row and takes its ID from the model
        /// rather than having the database create one.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainApperntice_PlanInfo]([ID],[ApplicationID],[Number],[TimeStart],[TimeEnd],[Content],[Standard],[Examining],[ExaminingScore],[IFQualified],[MasterAppraise],[MasterAppraiseScore],[AppernticeAppraise],[AppernticeAppraiseScore],[AppernticeingScore],[Remark],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[MasterSubmitNum],[MasterIsSubmit],[ApprenticeSubmitNum],[ApprenticeIsSubmit]) values (@ID,@ApplicationID,@Number,@TimeStart,@TimeEnd,@Content,@Standard,@Examining,@ExaminingScore,@IFQualified,@MasterAppraise,@MasterAppraiseScore,@AppernticeAppraise,@AppernticeAppraiseScore,@AppernticeingScore,@Remark,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign,@MasterSubmitNum,@MasterIsSubmit,@ApprenticeSubmitNum,@ApprenticeIsSubmit)";

        /// <summary>
        /// Every column except ID is overwritten, including Creator and AddTime. The caller must
        /// therefore pass a model that already carries the stored values, or those fields are
        /// replaced.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainApperntice_PlanInfo] set [ApplicationID]=@ApplicationID,[Number]=@Number,[TimeStart]=@TimeStart,[TimeEnd]=@TimeEnd,[Content]=@Content,[Standard]=@Standard,[Examining]=@Examining,[ExaminingScore]=@ExaminingScore,[IFQualified]=@IFQualified,[MasterAppraise]=@MasterAppraise,[MasterAppraiseScore]=@MasterAppraiseScore,[AppernticeAppraise]=@AppernticeAppraise,[AppernticeAppraiseScore]=@AppernticeAppraiseScore,[AppernticeingScore]=@AppernticeingScore,[Remark]=@Remark,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign,[MasterSubmitNum]=@MasterSubmitNum,[MasterIsSubmit]=@MasterIsSubmit,[ApprenticeSubmitNum]=@ApprenticeSubmitNum,[ApprenticeIsSubmit]=@ApprenticeIsSubmit WHERE [ID]=@ID";

        /// <summary>
        /// Shared by insert and update: every name here appears in both statements.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo model)
        {
            // Nullable and reference members fall back to DBNull.Value when null, so a missing
            // value is written as SQL NULL. ID, ApplicationID, Number, TimeStart, TimeEnd, AddTime
            // and DelSign are passed as they stand, with no such fallback.
            SqlParameter[] list = new SqlParameter[]{
                new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = model.ID},
                new SqlParameter("@ApplicationID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = model.ApplicationID},
                new SqlParameter("@Number", System.Data.SqlDbType.Int){SqlValue = model.Number},
                new SqlParameter("@TimeStart", System.Data.SqlDbType.DateTime){SqlValue = model.TimeStart},
                new SqlParameter("@TimeEnd", System.Data.SqlDbType.DateTime){SqlValue = model.TimeEnd},
                new SqlParameter("@Content", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Content ?? DBNull.Value},
                new SqlParameter("@Standard", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Standard ?? DBNull.Value},
                new SqlParameter("@Examining", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Examining ?? DBNull.Value},
                new SqlParameter("@ExaminingScore", System.Data.SqlDbType.Decimal){SqlValue = (object)model.ExaminingScore ?? DBNull.Value},
                new SqlParameter("@IFQualified", System.Data.SqlDbType.Int){SqlValue = (object)model.IFQualified ?? DBNull.Value},
                new SqlParameter("@MasterAppraise", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.MasterAppraise ?? DBNull.Value},
                new SqlParameter("@MasterAppraiseScore", System.Data.SqlDbType.Decimal){SqlValue = (object)model.MasterAppraiseScore ?? DBNull.Value},
                new SqlParameter("@AppernticeAppraise", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.AppernticeAppraise ?? DBNull.Value},
                new SqlParameter("@AppernticeAppraiseScore", System.Data.SqlDbType.Decimal){SqlValue = (object)model.AppernticeAppraiseScore ?? DBNull.Value},
                new SqlParameter("@AppernticeingScore", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.AppernticeingScore ?? DBNull.Value},
                new SqlParameter("@Remark", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Remark ?? DBNull.Value},
                new SqlParameter("@Creator", System.Data.SqlDbType.VarChar){SqlValue = (object)model.Creator ?? DBNull.Value},
                new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime){SqlValue = model.AddTime},
                new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime){SqlValue = (object)model.UpdateTime ?? DBNull.Value},
                new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar){SqlValue = (object)model.UpdatePerson ?? DBNull.Value},
                new SqlParameter("@DelSign", System.Data.SqlDbType.Int){SqlValue = model.DelSign},
                new SqlParameter("@MasterSubmitNum", System.Data.SqlDbType.Int){SqlValue = (object)model.MasterSubmitNum ?? DBNull.Value},
                new SqlParameter("@MasterIsSubmit", System.Data.SqlDbType.Int){SqlValue = (object)model.MasterIsSubmit ?? DBNull.Value},
                new SqlParameter("@ApprenticeSubmitNum", System.Data.SqlDbType.Int){SqlValue = (object)model.ApprenticeSubmitNum ?? DBNull.Value},
                new SqlParameter("@ApprenticeIsSubmit", System.Data.SqlDbType.Int){SqlValue = (object)model.ApprenticeIsSubmit ?? DBNull.Value}
            };
            // A new array is built on each call, because one SqlParameter cannot belong to two
            // commands' parameter collections at once.
            return list;
        }

        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo model)
        {
            // Returns true only when at least one row was inserted. Exceptions from the helper are
            // not caught here and reach the caller.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo model)
        {
            // Returns false when no row has the model's ID, since the update then affects no rows.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Delete(string customerToken, Guid ID)
        {
            // The row is physically removed. DelSign is neither read nor set, so a soft delete has
            // to go through Update with a changed DelSign.
            string sql = "DELETE FROM [tdTraMS_TrainApperntice_PlanInfo] WHERE [ID]=@ID ";
            SqlParameter[] parameter = new SqlParameter[]
            {
                new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = ID}
            };
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, parameter, CommandType.Text) > 0;
        }

        /// <summary>
        /// 按条件搜索（字符串条件用 like，通配符由调用方给出；null 表示不过滤）
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? ID, Guid? ApplicationID, int? Number, DateTime? TimeStart, DateTime? TimeEnd, string Content, string Standard, string Examining, decimal? ExaminingScore, int? IFQualified, string MasterAppraise, decimal? MasterAppraiseScore, string AppernticeAppraise, decimal? AppernticeAppraiseScore, string MasterID, string Remark, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo, new()
        {
            StringBuilder sql = new StringBuilder();
            List<SqlParameter> pars = new List<SqlParameter>();
            // "1=1" lets every optional condition start with AND whichever filters are present.
            // With no filters the query returns every row, whatever its DelSign value.
            sql.Append("SELECT * FROM [tdTraMS_TrainApperntice_PlanInfo] WHERE 1=1 ");
            // Guid, number and date filters use exact equality. Each condition is appended
            // together with its parameter, which keeps the SQL text and the parameter list in
            // step.
            if (ID.HasValue) { sql.Append(" AND [ID] = @ID "); pars.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = ID.Value}); }
            if (ApplicationID.HasValue) { sql.Append(" AND [ApplicationID] = @ApplicationID "); pars.Add(new SqlParameter("@ApplicationID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = ApplicationID.Value}); }
            if (Number.HasValue) { sql.Append(" AND [Number] = @Number "); pars.Add(new SqlParameter("@Number", System.Data.SqlDbType.Int){SqlValue = Number.Value}); }
            if (TimeStart.HasValue) { sql.Append(" AND [TimeStart] = @TimeStart "); pars.Add(new SqlParameter("@TimeStart", System.Data.SqlDbType.DateTime){SqlValue = TimeStart.Value}); }
            if (TimeEnd.HasValue) { sql.Append(" AND [TimeEnd] = @TimeEnd "); pars.Add(new SqlParameter("@TimeEnd", System.Data.SqlDbType.DateTime){SqlValue = TimeEnd.Value}); }
            // Only null skips a text filter, so an empty string still adds a LIKE against '' and
            // matches only empty values.
            if (Content != null) { sql.Append(" AND [Content] like @Content "); pars.Add(new SqlParameter("@Content", System.Data.SqlDbType.NVarChar){SqlValue = Content}); }
            if (Standard != null) { sql.Append(" AND [Standard] like @Standard "); pars.Add(new SqlParameter("@Standard", System.Data.SqlDbType.NVarChar){SqlValue = Standard}); }
            if (Examining != null) { sql.Append(" AND [Examining] like @Examining "); pars.Add(new SqlParameter("@Examining", System.Data.SqlDbType.NVarChar){SqlValue = Examining}); }
            if (ExaminingScore.HasValue) { sql.Append(" AND [ExaminingScore] = @ExaminingScore "); pars.Add(new SqlParameter("@ExaminingScore", System.Data.SqlDbType.Decimal){SqlValue = ExaminingScore.Value}); }
            if (IFQualified.HasValue) { sql.Append(" AND [IFQualified] = @IFQualified "); pars.Add(new SqlParameter("@IFQualified", System.Data.SqlDbType.Int){SqlValue = IFQualified.Value}); }
            if (MasterAppraise != null) { sql.Append(" AND [MasterAppraise] like @MasterAppraise "); pars.Add(new SqlParameter("@MasterAppraise", System.Data.SqlDbType.NVarChar){SqlValue = MasterAppraise}); }
            if (MasterAppraiseScore.HasValue) { sql.Append(" AND [MasterAppraiseScore] = @MasterAppraiseScore "); pars.Add(new SqlParameter("@MasterAppraiseScore", System.Data.SqlDbType.Decimal){SqlValue = MasterAppraiseScore.Value}); }
            if (AppernticeAppraise != null) { sql.Append(" AND [AppernticeAppraise] like @AppernticeAppraise "); pars.Add(new SqlParameter("@AppernticeAppraise", System.Data.SqlDbType.NVarChar){SqlValue = AppernticeAppraise}); }
            if (AppernticeAppraiseScore.HasValue) { sql.Append(" AND [AppernticeAppraiseScore] = @AppernticeAppraiseScore "); pars.Add(new SqlParameter("@AppernticeAppraiseScore", System.Data.SqlDbType.Decimal){SqlValue = AppernticeAppraiseScore.Value}); }
            if (MasterID != null) { sql.Append(" AND [MasterID] like @MasterID "); pars.Add(new SqlParameter("@MasterID", System.Data.SqlDbType.VarChar){SqlValue = MasterID}); }
            if (Remark != null) { sql.Append(" AND [Remark] like @Remark "); pars.Add(new SqlParameter("@Remark", System.Data.SqlDbType.NVarChar){SqlValue = Remark}); }
            if (Creator != null) { sql.Append(" AND [Creator] like @Creator "); pars.Add(new SqlParameter("@Creator", System.Data.SqlDbType.VarChar){SqlValue = Creator}); }
            // Date equality includes the time part, so a date-only value matches only rows stored
            // at exactly midnight.
            if (AddTime.HasValue) { sql.Append(" AND [AddTime] = @AddTime "); pars.Add(new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime){SqlValue = AddTime.Value}); }
            if (UpdateTime.HasValue) { sql.Append(" AND [UpdateTime] = @UpdateTime "); pars.Add(new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime){SqlValue = UpdateTime.Value}); }
            if (UpdatePerson != null) { sql.Append(" AND [UpdatePerson] like @UpdatePerson "); pars.Add(new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar){SqlValue = UpdatePerson}); }
            // DelSign is an ordinary optional filter here, so callers that want to leave out
            // marked rows must pass it themselves.
            if (DelSign.HasValue) { sql.Append(" AND [DelSign] = @DelSign "); pars.Add(new SqlParameter("@DelSign", System.Data.SqlDbType.Int){SqlValue = DelSign.Value}); }

            SqlParameter[] parameters = pars.ToArray();
            // DoPageInfo turns the built query into paged SQL for pageInfo. The same parameter
            // array is then sent with that SQL, so every name added above must still appear in the
            // paged text.
            string newsql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sql, parameters, pageInfo);
            // GetSqlHelper is called again with the same token to run the paged query.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(newsql, parameters, CommandType.Text);
            // The mapping from columns to properties is done by the model's DataTableToList.
            // Because the query is SELECT *, dt holds every column of the table.
            return TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo.DataTableToList<T>(dt);
        }
    }
}
