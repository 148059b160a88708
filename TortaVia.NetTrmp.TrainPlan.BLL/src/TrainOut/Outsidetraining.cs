/*
 * Business-layer facade over the outside-training data access object. A single instance is created
 * on first use of the class and shared by all calls. Each method passes customerToken and its
 * arguments straight to that object. Update and Delete then remove the cache entry read by
 * GetModel, so the next GetModel call reloads the record through Search. Search and
 * GetOutsidetraining read the data store on every call and are not cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Cache;
using System.Linq.Expressions;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOut
{
    /// <summary>
    /// 外送培训
    /// </summary>
    public static class Outsidetraining
    {
        /// <summary>
        /// Created by the DataAccess factory when the class is first used. Every method uses this
        /// one shared instance.
        /// </summary>
        private static readonly TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut.IOutsidetraining dal = DataAccess.CreatDalInstace<TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut.IOutsidetraining>();

        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.Outsidetraining model)
        {
            return dal.Add(customerToken, model);
        }
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.Outsidetraining model)
        {
            bool result = dal.Update(customerToken, model);
            // The entry is removed after the data call, whatever result it returned. The key
            // format has to match the one GetModel builds, or stale entries would stay.
            NetTrmpEnvironment.OutProcessCache.Remove(String.Format("{0}-{1}", typeof(TortaVia.NetTrmp.TrainPlan.Model.TrainOut.Outsidetraining).FullName, model.ID));
            return result;
        }
        public static bool Delete(string customerToken, Guid ID)
        {
            bool result = dal.Delete(customerToken, ID);
            // Uses the same key format as GetModel, so a deleted record is not served from the
            // cache afterwards.
            NetTrmpEnvironment.OutProcessCache.Remove(String.Format("{0}-{1}", typeof(TortaVia.NetTrmp.TrainPlan.Model.TrainOut.Outsidetraining).FullName, ID));
            return result;
        }
        /// <summary>
        /// Cached in the out-of-process cache under "&lt;model type full name&gt;-&lt;ID&gt;". The
        /// key does not include customerToken, so the first customer to load an ID fills the entry.
        /// Update and Delete remove this cache entry.
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.TrainOut.Outsidetraining GetModel(string customerToken, Guid ID)
        {
            string cacheKey = String.Format("{0}-{1}", typeof(TortaVia.NetTrmp.TrainPlan.Model.TrainOut.Outsidetraining).FullName, ID);
            // On a cache miss it runs Search with only the ID filter and takes the first match.
            // The "?." means a null list from Search gives null instead of throwing.
            return NetTrmpEnvironment.OutProcessCache.GetOrAddCache<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.Outsidetraining>(cacheKey, key => Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.Outsidetraining>(customerToken, ID)?.FirstOrDefault());
        }

        public static List<T> Search<T>(string customerToken, Guid? ID = null, decimal? OtherCost = null, int? TrainDays = null, decimal? TrainHours = null, string ApplyType = null, decimal? ActualCost = null, int? DelSign = null, string ApplyId = null, DateTime? AddTime = null, DateTime? UpdateTime = null, Guid? TrainOutId = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOut.Outsidetraining, new()
        {
            return dal.Search<T>(customerToken, ID, OtherCost, TrainDays, TrainHours, ApplyType, ActualCost, DelSign, ApplyId, AddTime, UpdateTime, TrainOutId, pageInfo);
        }

        /// <summary>
        /// The training time bounds are passed as strings without parsing. Their format is up to
        /// the data layer.
        /// </summary>
        public static DataTable GetOutsidetraining(string customerToken, string beginTrainingTime = null, string EndTrainingTime = null, int? DelSign = null, PageInfo pageInfo = null)
        {

            return dal.GetOutsidetraining(customerToken, beginTrainingTime, EndTrainingTime, DelSign, pageInfo);
        }
    }
}
