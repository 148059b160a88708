/*
 * Static business layer for annual training run classes that forwards each call to one data-access
 * object and adds no caching or validation of its own.
 */
using System;
using System.Collections.Generic;

using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    using IDAL = TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
    using Model = TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
    /// <summary>
    /// 年度训练班次 BLL
    /// </summary>
    public static class PlanYearRunClass
    {
        
        /// <summary>
        /// Shared by all methods and created when the class is first used.
        /// </summary>
        private readonly static IDAL.IPlanYearRunClass dal = DALFactory.DataAccess.CreatDalInstace<IDAL.IPlanYearRunClass>();

        /// <summary>
        /// The detail id is passed on only when the caller supplies it; otherwise the data layer
        /// receives null.
        /// </summary>
        public static bool Exists(string customerToken, Guid RunClassId, Guid? PlanYearDetailId = null)
        {
            return dal.Exists(customerToken, RunClassId, PlanYearDetailId);
        }

        public static bool Add(string customerToken, Model.PlanYearRunClass model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, Model.PlanYearRunClass model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// As with Exists, a null PlanYearDetailId leaves only the run class id and token as
        /// arguments of value.
        /// </summary>
        public static bool Delete(string customerToken, Guid RunClassId, Guid? PlanYearDetailId = null)
        {
            return dal.Delete(customerToken, RunClassId, PlanYearDetailId);
        }

        /// <summary>
        /// Searches rows with DelSign 0 by run class id and detail id, leaving plan id and the
        /// other filters null, and returns the first row or null when the list is empty.
        /// </summary>
        public static Model.PlanYearRunClass GetModel(string customerToken, Guid? RunClassId = null, Guid? PlanYearDetailId = null)
        {
            var l = Search<Model.PlanYearRunClass>(customerToken, RunClassId, PlanYearDetailId: PlanYearDetailId, DelSign: 0);
            if (l.Count > 0) return l[0]; else return null;
        }
        /// <summary>
        /// Arguments are passed to the data layer in this exact order, so a reordering here must
        /// match the data layer; the T constraint lets callers load extended run class types.
        /// </summary>
        public static List<T> Search<T>(
            string customerToken,
            Guid? RunClassId = null,
            Guid? PlanYearId = null,
            Guid? PlanYearDetailId = null,
            int? RunClassState = null,
            string Creator = null,
            DateTime? AddTime = null,
            DateTime? UpdateTime = null,
            string UpdatePerson = null,
            int? DelSign = null,
            PageInfo pageInfo = null) where T : Model.PlanYearRunClass, new()
        {
            return dal.Search<T>(customerToken, RunClassId, PlanYearId, PlanYearDetailId, RunClassState, Creator, AddTime, UpdateTime, UpdatePerson, DelSign, pageInfo);
        }
  
    }
}
