/*
 * Provides data access for training plan headers. It declares add, update, existence check and
 * delete scoped by PlanId, with optional level plan, module code, year and company, and a paged
 * search. Every member takes customerToken first.
 */
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Plan
{
    /// <summary>
    /// 数据访问接口:Plan（培训计划信息表）
    /// </summary>
    public interface IPlan
    {
        bool Exists(string customerToken, Guid PlanId, Guid? LevelPlanId, string MoudleCode, int? YearInfo, string CompanyID);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan model);
        bool Delete(string customerToken, Guid PlanId, Guid? LevelPlanId, string MoudleCode, int? YearInfo, string CompanyID);
        /// <summary>
        /// Search takes a non-nullable bool CompanyBool next to CompanyID, so callers must always
        /// supply it. It also adds the PlanYearId, PlanSummaryId and SummaryStage filters.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? PlanId, Guid? LevelFlowId, Guid? LevelPlanId, string LevelPlan, string MoudleCode, int? YearInfo, string CompanyID, string AccountNumber, int? AuditState, int? SumPublishState, string PublishPerson, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, Guid? PlanYearId, bool CompanyBool, Guid? PlanSummaryId, string SummaryStage, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan, new();
    }
}
