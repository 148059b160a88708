/*
 * Maps plan rows in the tdTraMS_Plan table to and from the Plan model. Writes bind the model
 * through GetModelPara against the two static statements. Every method runs its SQL through the
 * helper that DBConnection.GetSqlHelper returns for the caller's customer token, so nothing is
 * kept between calls. Exists and Delete share KeyWhere, which returns the WHERE text while it
 * fills the caller's parameter list, so the text and the list are always built together. The
 * statics are public, so PlanDetail.ImportMuliDataTran can queue plan inserts inside its own
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Plan
{
    /// <summary>
    /// 计划主表（PlanDetail 的批量保存中与明细一起写入）
    /// </summary>
    public class Plan : TortaVia.NetTrmp.TrainPlan.IDAL.Plan.IPlan
    {
        /// <summary>
        /// The column list and the VALUES list pair up by position, while the values are bound by
        /// name from GetModelPara. A new column therefore needs an entry in both lists and a
        /// parameter there. PlanId comes from the model, so the caller sets the key before
        /// inserting.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_Plan]([PlanId],[LevelFlowId],[LevelPlanId],[LevelPlan],[MoudleCode],[YearInfo],[CompanyID],[AccountNumber],[AuditState],[SumPublishState],[PublishPerson],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[PlanYearId],[BusinessType],[PlanType],[PlanSummaryId],[SummaryStage],[JobTransferType],[PlanModifyId]) values (@PlanId,@LevelFlowId,@LevelPlanId,@LevelPlan,@MoudleCode,@YearInfo,@CompanyID,@AccountNumber,@AuditState,@SumPublishState,@PublishPerson,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign,@PlanYearId,@BusinessType,@PlanType,@PlanSummaryId,@SummaryStage,@JobTransferType,@PlanModifyId)";

        /// <summary>
        /// Matches on PlanId and rewrites every other column from the model, including Creator and
        /// AddTime. A partly filled model therefore overwrites stored values with whatever it
        /// holds. A model whose PlanId is not stored changes nothing.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_Plan] set [LevelFlowId]=@LevelFlowId,[LevelPlanId]=@LevelPlanId,[LevelPlan]=@LevelPlan,[MoudleCode]=@MoudleCode,[YearInfo]=@YearInfo,[CompanyID]=@CompanyID,[AccountNumber]=@AccountNumber,[AuditState]=@AuditState,[SumPublishState]=@SumPublishState,[PublishPerson]=@PublishPerson,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign,[PlanYearId]=@PlanYearId,[BusinessType]=@BusinessType,[PlanType]=@PlanType,[PlanSummaryId]=@PlanSummaryId,[SummaryStage]=@SummaryStage,[JobTransferType]=@JobTransferType,[PlanModifyId]=@PlanModifyId where [PlanId]=@PlanId";

        /// <summary>
        /// Builds a new array with one parameter for each placeholder of both statements, so the
        /// same array serves insert and update. Members written as (object)x ?? DBNull.Value are
        /// sent as DBNull when null. Members such as PlanId, YearInfo and AddTime are passed as
        /// they are.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan model)
        {
            return new SqlParameter[]
            {
                new SqlParameter("@PlanId", SqlDbType.UniqueIdentifier){ SqlValue=model.PlanId},
                new SqlParameter("@LevelFlowId", SqlDbType.UniqueIdentifier){ SqlValue=model.LevelFlowId},
                new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier){ SqlValue=model.LevelPlanId},
                new SqlParameter("@LevelPlan", SqlDbType.NVarChar){ SqlValue=(object)model.LevelPlan??DBNull.Value},
                new SqlParameter("@MoudleCode", SqlDbType.VarChar){ SqlValue=(object)model.MoudleCode??DBNull.Value},
                new SqlParameter("@YearInfo", SqlDbType.Int){ SqlValue=model.YearInfo},
                new SqlParameter("@CompanyID", SqlDbType.VarChar){ SqlValue=(object)model.CompanyID??DBNull.Value},
                new SqlParameter("@AccountNumber", SqlDbType.VarChar){ SqlValue=(object)model.AccountNumber??DBNull.Value},
                new SqlParameter("@AuditState", SqlDbType.Int){ SqlValue=model.AuditState},
                new SqlParameter("@SumPublishState", SqlDbType.Int){ SqlValue=model.SumPublishState},
                new SqlParameter("@PublishPerson", SqlDbType.VarChar){ SqlValue=(object)model.PublishPerson??DBNull.Value},
                new SqlParameter("@Creator", SqlDbType.VarChar){ SqlValue=(object)model.Creator??DBNull.Value},
                new SqlParameter("@AddTime", SqlDbType.DateTime){ SqlValue=model.AddTime},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue=(object)model.UpdateTime??DBNull.Value},
                new SqlParameter("@UpdatePerson", SqlDbType.VarChar){ SqlValue=(object)model.UpdatePerson??DBNull.Value},
                new SqlParameter("@DelSign", SqlDbType.Int){ SqlValue=model.DelSign},
                new SqlParameter("@PlanYearId", SqlDbType.UniqueIdentifier){ SqlValue=(object)model.PlanYearId??DBNull.Value},
                new SqlParameter("@BusinessType", SqlDbType.VarChar){ SqlValue=(object)model.BusinessType??DBNull.Value},
                new SqlParameter("@PlanType", SqlDbType.Int){ SqlValue=(object)model.PlanType??DBNull.Value},
                new SqlParameter("@PlanSummaryId", SqlDbType.UniqueIdentifier){ SqlValue=(object)model.PlanSummaryId??DBNull.Value},
                new SqlParameter("@SummaryStage", SqlDbType.VarChar){ SqlValue=(object)model.SummaryStage??DBNull.Value},
                new SqlParameter("@JobTransferType", SqlDbType.VarChar){ SqlValue=(object)model.JobTransferType??DBNull.Value},
                new SqlParameter("@PlanModifyId", SqlDbType.UniqueIdentifier){ SqlValue=(object)model.PlanModifyId??DBNull.Value},
            };
        }

        /// <summary>
        /// PlanId is always matched; the other keys narrow the match only when given.
        /// </summary>
        private static string KeyWhere(Guid PlanId, Guid? LevelPlanId, string MoudleCode, int? YearInfo, string CompanyID, List<SqlParameter> paras)
        {
            // The PlanId condition always comes first, so each later clause can start with AND.
            // Each optional key appends its clause and adds its parameter in the same step. For
            // example, PlanId plus YearInfo 2023 gives ' where [PlanId]=@PlanId  AND
            // [YearInfo]=@YearInfo ' with two parameters in paras.
            var builder = new StringBuilder(" where [PlanId]=@PlanId ");
            paras.Add(new SqlParameter("@PlanId", SqlDbType.UniqueIdentifier) { SqlValue = PlanId });
            // Only null skips a key. Any other value adds its clause, including Guid.Empty or an
            // empty string.
            if (LevelPlanId != null) { builder.Append(" AND [LevelPlanId]=@LevelPlanId "); paras.Add(new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier) { SqlValue = LevelPlanId.Value }); }
            if (MoudleCode != null) { builder.Append(" AND [MoudleCode]=@MoudleCode "); paras.Add(new SqlParameter("@MoudleCode", SqlDbType.VarChar) { SqlValue = MoudleCode }); }
            if (YearInfo != null) { builder.Append(" AND [YearInfo]=@YearInfo "); paras.Add(new SqlParameter("@YearInfo", SqlDbType.Int) { SqlValue = YearInfo.Value }); }
            if (CompanyID != null) { builder.Append(" AND [CompanyID]=@CompanyID "); paras.Add(new SqlParameter("@CompanyID", SqlDbType.VarChar) { SqlValue = CompanyID }); }
            return builder.ToString();
        }

        public bool Exists(string customerToken, Guid PlanId, Guid? LevelPlanId, string MoudleCode, int? YearInfo, string CompanyID)
        {
            var paras = new List<SqlParameter>();
            // The WHERE text and the parameter list come from one KeyWhere call, so they always
            // name the same parameters. The helper's Exists then runs the count.
            var sql = "select count(1) from [tdTraMS_Plan]" + KeyWhere(PlanId, LevelPlanId, MoudleCode, YearInfo, CompanyID, paras);
            return DBConnection.GetSqlHelper(customerToken).Exists(sql, paras.ToArray());
        }

        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan model)
        {
            // Returns true when the insert affects at least one row. Database errors are not
            // caught in this method.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan model)
        {
            // Returns false when no stored row has model.PlanId, because ExecuteNonQuery then
            // reports zero rows.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        public bool Delete(string customerToken, Guid PlanId, Guid? LevelPlanId, string MoudleCode, int? YearInfo, string CompanyID)
        {
            var paras = new List<SqlParameter>();
            // This removes the row outright, while PlanDetail.Delete only sets DelSign to 1 on
            // tdTraMS_Plan. The plan's detail rows are not touched. With PlanId alone, only that
            // one plan row is deleted.
            var sql = "delete from [tdTraMS_Plan]" + KeyWhere(PlanId, LevelPlanId, MoudleCode, YearInfo, CompanyID, paras);
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, paras.ToArray()) > 0;
        }

        /// <summary>
        /// 根据参数搜索。CompanyBool 为 true 时只匹配该单位，为 false 时含其下级单位（CompanyID 以 "单位:" 开头）。
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? PlanId, Guid? LevelFlowId, Guid? LevelPlanId, string LevelPlan, string MoudleCode, int? YearInfo, string CompanyID, string AccountNumber, int? AuditState, int? SumPublishState, string PublishPerson, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, Guid? PlanYearId, bool CompanyBool, Guid? PlanSummaryId, string SummaryStage, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan, new()
        {
            // Starting with 'where 1=1' lets every filter append ' AND ...' without knowing
            // whether it comes first. With every filter null the query returns all rows, deleted
            // ones included, limited only by paging.
            var builder = new StringBuilder("select * from [tdTraMS_Plan] where 1=1 ");
            var paraList = new List<SqlParameter>();
            // Eq uses the column name both as the bracketed column and as the parameter name, so
            // each column can be filtered at most once per query. The names passed to it are
            // literals in this method, never caller input.
            void Eq(string column, SqlDbType type, object value)
            {
                builder.Append(" AND [" + column + "]=@" + column + " ");
                paraList.Add(new SqlParameter("@" + column, type) { SqlValue = value });
            }
            if (PlanId != null) Eq("PlanId", SqlDbType.UniqueIdentifier, PlanId.Value);
            if (LevelFlowId != null) Eq("LevelFlowId", SqlDbType.UniqueIdentifier, LevelFlowId.Value);
            if (LevelPlanId != null) Eq("LevelPlanId", SqlDbType.UniqueIdentifier, LevelPlanId.Value);
            if (LevelPlan != null) Eq("LevelPlan", SqlDbType.NVarChar, LevelPlan);
            if (MoudleCode != null) Eq("MoudleCode", SqlDbType.VarChar, MoudleCode);
            if (YearInfo != null) Eq("YearInfo", SqlDbType.Int, YearInfo.Value);
            // When CompanyBool is true the test is plain equality. When it is false, colon-nested
            // children are kept as well, so 'A1' matches 'A1' and 'A1:B2' but not 'A10'. Both
            // forms bind the single @CompanyID parameter.
            if (CompanyID != null)
            {
                if (CompanyBool) Eq("CompanyID", SqlDbType.VarChar, CompanyID);
                else
                {
                    builder.Append(" AND ([CompanyID]=@CompanyID or [CompanyID] like @CompanyID+':%') ");
                    paraList.Add(new SqlParameter("@CompanyID", SqlDbType.VarChar) { SqlValue = CompanyID });
                }
            }
            if (AccountNumber != null) Eq("AccountNumber", SqlDbType.VarChar, AccountNumber);
            if (AuditState != null) Eq("AuditState", SqlDbType.Int, AuditState.Value);
            if (SumPublishState != null) Eq("SumPublishState", SqlDbType.Int, SumPublishState.Value);
            if (PublishPerson != null) Eq("PublishPerson", SqlDbType.VarChar, PublishPerson);
            if (Creator != null) Eq("Creator", SqlDbType.VarChar, Creator);
            if (AddTime != null) Eq("AddTime", SqlDbType.DateTime, AddTime.Value);
            if (UpdateTime != null) Eq("UpdateTime", SqlDbType.DateTime, UpdateTime.Value);
            if (UpdatePerson != null) Eq("UpdatePerson", SqlDbType.VarChar, UpdatePerson);
            if (DelSign != null) Eq("DelSign", SqlDbType.Int, DelSign.Value);
            if (PlanYearId != null) Eq("PlanYearId", SqlDbType.UniqueIdentifier, PlanYearId.Value);
            if (PlanSummaryId != null) Eq("PlanSummaryId", SqlDbType.UniqueIdentifier, PlanSummaryId.Value);
            if (SummaryStage != null) Eq("SummaryStage", SqlDbType.VarChar, SummaryStage);
            var paras = paraList.ToArray();
            var helper = DBConnection.GetSqlHelper(customerToken);
            // DoPageInfo gets the built text and the same array used for execution, so the SQL it
            // returns names only parameters already in paras. DataTableToList then maps each row
            // onto a new T.
            var sql = helper.DoPageInfo(builder, paras, pageInfo);
            return TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan.DataTableToList<T>(helper.ExecuteDataTable(sql, paras));
        }
    }
}
