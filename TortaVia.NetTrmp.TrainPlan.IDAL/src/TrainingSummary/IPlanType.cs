/*
 * Declares data access for plan types, which carry a name, an OrderNum and a YearInfo. Add, update
 * and delete return a bool. The generic search returns a list of the model or a subtype.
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
    /// 数据访问接口:PlanType
    /// </summary>
    public interface IPlanType
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.PlanType model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.PlanType model);
        bool Delete(string customerToken, Guid PlanTypeId);
        /// <summary>
        /// OrderNum and YearInfo are nullable int filters, and callers pass null for the ones they
        /// do not use.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? PlanTypeId, string PlanTypeName, int? OrderNum, int? YearInfo, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.PlanType, new();
    }
}
