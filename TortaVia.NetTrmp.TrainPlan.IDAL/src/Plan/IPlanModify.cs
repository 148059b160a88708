/*
 * Defines data access for PlanModify adjustment records, each keyed by PlanModifyId and tied to a
 * PlanDetailId. Search and PlanModifyList take the same filters and return the same T. They differ
 * only in AddTime, which PlanModifyList accepts as a string rather than a DateTime?.
 */
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Plan
{
    /// <summary>
    /// 数据访问接口:PlanModify（调整记录）
    /// </summary>
    public interface IPlanModify
    {
        bool Exists(string customerToken, Guid PlanModifyId, Guid? PlanDetailId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify model);
        /// <summary>
        /// Delete takes only a PlanDetailId, not a PlanModifyId, so its key is not the pair that
        /// Exists checks.
        /// </summary>
        bool Delete(string customerToken, Guid PlanDetailId);
        List<T> Search<T>(string customerToken, Guid? PlanModifyId, Guid? PlanDetailId, string Reason, int? AuditState, string Creator, DateTime? AddTime, int? DelSign, DateTime? UpdateTime, string UpdatePerson, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify, new();
        List<T> PlanModifyList<T>(string customerToken, Guid? PlanModifyId, Guid? PlanDetailId, string Reason, int? AuditState, string Creator, string AddTime, int? DelSign, DateTime? UpdateTime, string UpdatePerson, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify, new();
    }
}
