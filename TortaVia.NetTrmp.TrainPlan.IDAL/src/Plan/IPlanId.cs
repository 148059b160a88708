/*
 * Declares the data-access contract for PlanId records, with customerToken as the first argument
 * of every call. Exists and Delete identify a record by the same four values (PlanYearId,
 * MoudleCode, YearInfo and CompanyID), so a key checked with Exists can be passed unchanged to
 * Delete. Search requires T to derive from PlanId and have a parameterless constructor, so a
 * caller can ask for a derived row type.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Plan
{
    /// <summary>
    /// 数据访问接口:PlanId
    /// </summary>
    public interface IPlanId
    {
        bool Exists(string customerToken, Guid PlanYearId, string MoudleCode, int? YearInfo, string CompanyID);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId model);
        bool Delete(string customerToken, Guid PlanYearId, string MoudleCode, int? YearInfo, string CompanyID);
        List<T> Search<T>(string customerToken, Guid? PlanYearId, string MoudleCode, int? YearInfo, string CompanyID, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, string LevelPlan, Guid? LevelPlanId, Guid? LevelFlowId, int? AuditState,PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId, new();
    }
}
