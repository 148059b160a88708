/*
 * Declares exists, add, update, delete and a paged search for Model.PlanYear.PlanYearRunClass
 * records, each keyed by a RunClassId together with an optional PlanYearDetailId.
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
    /// 数据访问接口:PlanYearRunClass
    /// </summary>
    public interface IPlanYearRunClass
    {
        /// <summary>
        /// Exists and Delete share the key pair of a required RunClassId and a nullable
        /// PlanYearDetailId.
        /// </summary>
        bool Exists(string customerToken, Guid RunClassId, Guid? PlanYearDetailId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearRunClass model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearRunClass model);
        bool Delete(string customerToken, Guid RunClassId,Guid? PlanYearDetailId);
        /// <summary>
        /// Besides the IDs and the audit columns, filters by RunClassState; the result is a
        /// List&lt;T&gt;.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? RunClassId, Guid? PlanYearId, Guid? PlanYearDetailId, Int32? RunClassState, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, Int32? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearRunClass, new();
    }
}
