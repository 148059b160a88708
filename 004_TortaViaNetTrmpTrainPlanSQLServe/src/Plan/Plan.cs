using System;
using System.Data;
using System.Data.SqlClient;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Plan
{
    /// <summary>
    /// 计划主表（PlanDetail 的批量保存中与明细一起写入）
    /// </summary>
    public class Plan
    {
        public static readonly string insertsql = "insert into [tdTraMS_Plan]([PlanId],[LevelFlowId],[LevelPlanId],[LevelPlan],[MoudleCode],[YearInfo],[CompanyID],[AccountNumber],[AuditState],[SumPublishState],[PublishPerson],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[PlanYearId],[BusinessType],[PlanType],[PlanSummaryId],[SummaryStage],[JobTransferType],[PlanModifyId],[ViewFormId],[EditFormId],[ExtendData]) values (@PlanId,@LevelFlowId,@LevelPlanId,@LevelPlan,@MoudleCode,@YearInfo,@CompanyID,@AccountNumber,@AuditState,@SumPublishState,@PublishPerson,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign,@PlanYearId,@BusinessType,@PlanType,@PlanSummaryId,@SummaryStage,@JobTransferType,@PlanModifyId,@ViewFormId,@EditFormId,@ExtendData)";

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
                new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier){ SqlValue=model.ViewFormId},
                new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier){ SqlValue=model.EditFormId},
                new SqlParameter("@ExtendData", SqlDbType.Xml){ SqlValue=(object)model.ExtendData??DBNull.Value},
            };
        }
    }
}
