/*
 * Declares add, update, delete and a paged search for Model.PlanYear.PlanScheme records keyed by
 * PlanSchemeId; this interface has no Exists member, so any lookup before Add goes through Search.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear
{
    /// <summary>
    /// 数据访问接口:PlanScheme
    /// </summary>
    public interface IPlanScheme
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanScheme model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanScheme model);
        bool Delete(string customerToken, Guid PlanSchemeId);
        /// <summary>
        /// The filters cover level flow, level plan, module code, year, company and audit state
        /// plus the audit columns. T derives from PlanScheme with a parameterless constructor, and
        /// the result is a List&lt;T&gt;.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? PlanSchemeId, Guid? LevelFlowId, Guid? LevelPlanId, string LevelPlan, string MoudleCode, int? YearInfo, string CompanyID, int? AuditState, string Creator, DateTime? AddTime, int? DelSign, DateTime? UpdateTime, string UpdatePerson, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanScheme, new();
    }
}
