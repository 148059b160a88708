/*
 * Declares add, update, delete, a paged search and an ID lookup for Model.PlanYear.PlanYearClear
 * records, which link to year plan details through PlanYearDetailId.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear
{
    /// <summary>
    /// 数据访问接口:PlanYearClear
    /// </summary>
    public interface IPlanYearClear
    {
        bool Add(string customerToken, TrainPlan.Model.PlanYear.PlanYearClear model);
        bool Update(string customerToken, TrainPlan.Model.PlanYear.PlanYearClear model);
        /// <summary>
        /// This is the only Delete in this set whose first key is nullable; both IDs accept null.
        /// </summary>
        bool Delete(string customerToken, Guid? PlanYearClearId, Guid? planYearDetailId);
        List<T> Search<T>(string customerToken, Guid? PlanYearClearId, Guid? PlanYearDetailId, string Reason, int? AuditState, string Creator, DateTime? AddTime, int? DelSign, DateTime? UpdateTime, string UpdatePerson, PageInfo pageInfo) where T : TrainPlan.Model.PlanYear.PlanYearClear, new();
        /// <summary>
        /// Takes a List&lt;Guid&gt; of year detail IDs and returns a DataTable rather than typed
        /// models.
        /// </summary>
        DataTable GetClearedIds(string customerToken, List<Guid> planYearDetailIds);
    }
}
