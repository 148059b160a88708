/*
 * Manages data access for plan clearing records tied to a plan detail. It declares add, update,
 * existence check and delete, two search variants, and a paged report table. Every member takes
 * customerToken first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Plan
{
    /// <summary>
    /// 数据访问接口:PlanClear
    /// </summary>
    public interface IPlanClear
    {
        /// <summary>
        /// Exists, like Delete, takes a required PlanClearId together with an optional
        /// PlanDetailId, so callers may pass null for the detail.
        /// </summary>
        bool Exists(string customerToken, Guid PlanClearId, Guid? PlanDetailId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanClear model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanClear model);
        bool Delete(string customerToken, Guid PlanClearId, Guid? PlanDetailId);
        List<T> Search<T>(string customerToken, Guid? PlanClearId, Guid? PlanDetailId, string Reason, int? AuditState, string Creator, DateTime? AddTime, int? DelSign, DateTime? UpdateTime, string UpdatePerson, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanClear, new();
        /// <summary>
        /// SearchClear repeats the Search parameters, except that AddTime is a string instead of a
        /// DateTime?. Callers pass that date in text form.
        /// </summary>
        List<T> SearchClear<T>(string customerToken, Guid? PlanClearId, Guid? PlanDetailId, string Reason, int? AuditState, string Creator, string AddTime, int? DelSign, DateTime? UpdateTime, string UpdatePerson, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanClear, new();
        /// <summary>
        /// GetClear returns a paged DataTable scoped by company type, level plan, year, plan type,
        /// SrcId and companyID, with a free searchText filter.
        /// </summary>
        DataTable GetClear(string customerToken, string searchText, string CompanyType, Guid? LevelPlanId, int? YearInfo, int? PlanType, Guid? SrcId, string companyID, PageInfo pageInfo);
    }
}
