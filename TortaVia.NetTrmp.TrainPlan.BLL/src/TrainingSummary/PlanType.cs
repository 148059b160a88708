/*
 * Business-layer operations on plan types, forwarded to one shared data-access object. Update and
 * Delete drop the plan type's in-process cache entry before writing. Single reads take the first
 * match from Search by plan type id and an optional year. GetModelByCache caches that read under a
 * key built from the plan type id alone.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainingSummary;
using TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary;
using System.Linq;
using TortaVia.Cache;


namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainingSummary
{
    /// <summary>
    /// 计划类型表
    /// </summary>
    public static class PlanType
    {
        /// <summary>
        /// Created once on first use and shared by every method; the factory supplies the IPlanType
        /// implementation.
        /// </summary>
        private static readonly IPlanType dal = DALFactory.DataAccess.CreatDalInstace<IPlanType>();

        #region ICUD

        public static bool Add(string customerToken, NetTrmp.TrainPlan.Model.TrainingSummary.PlanType model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, NetTrmp.TrainPlan.Model.TrainingSummary.PlanType model)
        {
            // The entry is dropped before the write, whatever the write returns, so the next
            // cached read reloads.
            DeleteCache(customerToken, model.PlanTypeId);
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid PlanTypeId)
        {
            // Same order as Update: the cache entry first, then the delete.
            DeleteCache(customerToken, PlanTypeId);
            return dal.Delete(customerToken, PlanTypeId);
        }
        #endregion ICUD

        #region GetModel

        public static NetTrmp.TrainPlan.Model.TrainingSummary.PlanType GetModel(string customerToken, Guid PlanTypeId, int? YearInfo = null)
        {
            // PlanTypeId goes positionally into Search's first filter, and YearInfo is passed by
            // name because PlanTypeName and OrderNum sit in between.
            var search_result = Search<NetTrmp.TrainPlan.Model.TrainingSummary.PlanType>(customerToken, PlanTypeId, YearInfo: YearInfo);

            return search_result?.FirstOrDefault();

        }

        /// <summary>
        /// 删除对象缓存
        /// </summary>
        /// <param name="PlanTypeId"></param>
        public static void DeleteCache(string customerToken, Guid PlanTypeId)
        {
            string CacheKey = "PlanTypeModel-" + PlanTypeId;
            NetTrmpEnvironment.InProcessCache.Remove(CacheKey);
        }

        /// <summary>
        /// 得到对象实体（带有对象缓存）
        /// </summary>
        /// <param name="PlanTypeId"></param>
        /// <returns></returns>
        public static NetTrmp.TrainPlan.Model.TrainingSummary.PlanType GetModelByCache(string customerToken, Guid PlanTypeId, int? YearInfo = null)
        {
            string CacheKey = "PlanTypeModel-" + PlanTypeId;
            // The key leaves out YearInfo, so reads for one plan type with different years share
            // one cache entry.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey, key => GetModel(customerToken, PlanTypeId, YearInfo));
        }

        #endregion GetModel

        #region Search

        public static List<T> Search<T>(string customerToken, Guid? PlanTypeId = null, string PlanTypeName = null, int? OrderNum = null, int? YearInfo = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null) where T : NetTrmp.TrainPlan.Model.TrainingSummary.PlanType, new()
        {
            // Filters are forwarded in the data layer's order; T must derive from the plan type
            // model and have a parameterless constructor.
            return dal.Search<T>(customerToken, PlanTypeId, PlanTypeName, OrderNum, YearInfo, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
        #endregion Search
    }
}
