/*
 * Declares data access for year-plan resolution records, which are tied to a plan detail through
 * PlanDetailId. Besides single-row operations, it counts resolutions per plan detail, returns plan
 * details filtered by resolution-related criteria, runs an automatic check over several plan
 * detail ids, and fetches an order number. Model types are resolved through the enclosing
 * namespace, and PageInfo is written with its full name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.YearResolve
{
    /// <summary>
    /// 数据访问接口:YearResolve
    /// </summary>
    public interface IYearResolve
    {
        /// <summary>
        /// Exists and Delete take PlanDetailId as a nullable second key alongside PlanResolveId.
        /// </summary>
        bool Exists(string customerToken, Guid PlanResolveId, Guid? PlanDetailId);
        bool Add(string customerToken, Model.YearResolve.YearResolve model);
        bool Update(string customerToken, Model.YearResolve.YearResolve model);
        bool Delete(string customerToken, Guid PlanResolveId, Guid? PlanDetailId);
        List<T> Search<T>(string customerToken, Guid? PlanResolveId, Guid? PlanDetailId, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, string ChanrgerId, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo) where T : Model.YearResolve.YearResolve, new();
        int GetResolveCount(string customerToken, Guid PlanDetailId);
        /// <summary>
        /// T is constrained to the plan detail model, not the resolution model, so this returns
        /// plan details. SrcId defaults to null when omitted.
        /// </summary>
        List<T> GetResolveData<T>(string customerToken, Guid? PlanDetailId, Guid? LevelPlanId, string MoudleCode, int? YearInfo, int? AuditState, int? PlanType, string TrainType, string SearchText, string CompanyID, Guid? SrcId=default) where T : Model.Plan.PlanDetail, new();
        /// <summary>
        /// Takes an array of plan detail ids as strings, together with an int CountTerm.
        /// </summary>
        DataTable CheckAutomatic(string customerToken, string[] PlanDetailId,int CountTerm);
        /// <summary>
        /// Returns int?, so callers must handle a null result.
        /// </summary>
        int? GetResolveOrderNumber(string customerToken);
    }
}
