/*
 * Declares data access for training-summary plans, each linked to a plan type through PlanTypeId
 * and grouped by YearInfo. Add, update and delete return a bool, and the generic search returns
 * typed rows. Each call takes the customer token first.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainingSummary
{
    /// <summary>
    /// 数据访问接口:Plan
    /// </summary>
    public interface IPlan
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.Plan model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.Plan model);
        bool Delete(string customerToken, Guid PlanId);
        /// <summary>
        /// PlanSourceType is filtered as text, while PlanTypeId is filtered as a Guid.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? PlanId, string PlanSourceType, Guid? PlanTypeId, string Remark, int? YearInfo, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.Plan, new();
    }
}
