/*
 * A static facade over the ITrainOutCostNew data-access layer. The instance is created once and
 * shared, and every call forwards the customer token and arguments unchanged. GetModel is a
 * filtered Search that returns the first match or null. DeleteCache removes an in-process cache
 * entry keyed by the cost ID.
 */
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOutNew
{
    public static class TrainOutCostNew
    {
        /// <summary>
        /// The instance is created in the static initializer, so a failure here surfaces as a
        /// TypeInitializationException on the first use of any member.
        /// </summary>
        private static readonly NetTrmp.TrainPlan.IDAL.TrainOutNew.ITrainOutCostNew dal = DataAccess.CreatDalInstace<NetTrmp.TrainPlan.IDAL.TrainOutNew.ITrainOutCostNew>();

        /// <summary>
        /// The data layer's boolean result is passed back unchanged.
        /// </summary>
        public static bool Add(string customerToken, Model.TrainOutNew.TrainOutCostNew model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, Model.TrainOutNew.TrainOutCostNew model)
        {
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid TrainOutCostId)
        {
            return dal.Delete(customerToken, TrainOutCostId);
        }

        /// <summary>
        /// Both IDs are passed as the first two Search filters. A null list or an empty list both
        /// yield null through ?. and FirstOrDefault.
        /// </summary>
        public static Model.TrainOutNew.TrainOutCostNew GetModel(string customerToken, Guid TrainOutCostId, Guid? TrainOutEmpInfoId = null)
        {
            return Search<Model.TrainOutNew.TrainOutCostNew>(customerToken, TrainOutCostId, TrainOutEmpInfoId)?.FirstOrDefault();
        }

        /// <summary>
        /// The key is built only from the cost ID, for example "TrainOutCostNewModel-" followed by
        /// the Guid, so customerToken does not affect which entry is removed.
        /// </summary>
        public static void DeleteCache(string customerToken, Guid TrainOutCostId)
        {
            var name = $"TrainOutCostNewModel-{TrainOutCostId}";
            NetTrmpEnvironment.InProcessCache.Remove(name);
        }

        /// <summary>
        /// Null arguments are passed through unchanged. T must be TrainOutCostNew or a subclass
        /// with a parameterless constructor.
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? TrainOutCostId = null, Guid? TrainOutEmpInfoId = null, Guid? CostTypeId = null, decimal? Cost = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null) where T : Model.TrainOutNew.TrainOutCostNew, new()
        {
            return dal.Search<T>(customerToken, TrainOutCostId, TrainOutEmpInfoId, CostTypeId, Cost, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
    }
}
