/*
 * Business-layer operations on training plans, forwarded to one shared data-access object. Update
 * and Delete first drop the plan's in-process cache entry and then write, so the next cached read
 * loads from the data layer again. Single reads go through Search, filtered by plan id and
 * optionally by source type, plan type and year. GetModelByCache caches only the unfiltered read,
 * keyed by plan id. Unlike the other classes here, DeleteCache takes no customer token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainingSummary;
using TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary;
using TortaVia.Cache;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainingSummary
{
    /// <summary>
    /// 培训计划表
    /// </summary>
    public static class Plan
    {
        /// <summary>
        /// Created once on first use of the class and shared by all methods; the factory supplies
        /// the IPlan implementation.
        /// </summary>
        private static readonly IPlan dal = DALFactory.DataAccess.CreatDalInstace<IPlan>();

        #region ICUD

        public static bool Add(string customerToken, NetTrmp.TrainPlan.Model.TrainingSummary.Plan model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, NetTrmp.TrainPlan.Model.TrainingSummary.Plan model)
        {
            // The entry is removed before the write and whatever its outcome, so a failed update
            // costs only one extra load on the next cached read.
            DeleteCache(model.PlanId);
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid PlanId)
        {
            // Same order as Update: the cache entry is removed first, then the data layer deletes
            // the plan.
            DeleteCache(PlanId);
            return dal.Delete(customerToken, PlanId);
        }
        #endregion ICUD

        #region GetModel

        public static NetTrmp.TrainPlan.Model.TrainingSummary.Plan GetModel(string customerToken, Guid PlanId, string PlanSourceType = null, Guid? PlanTypeId = null, int? YearInfo = null)
        {
            // Positional call: the literal null fills the Remark filter, which sits between
            // PlanTypeId and YearInfo in Search's parameter list.
            var search_result = Search<NetTrmp.TrainPlan.Model.TrainingSummary.Plan>(customerToken, PlanId, PlanSourceType, PlanTypeId, null, YearInfo);

            return search_result?.FirstOrDefault();

        }

        /// <summary>
        /// 删除对象缓存
        /// </summary>
        /// <param name="PlanId"></param>
        public static void DeleteCache(Guid PlanId)
        {
            string CacheKey = "PlanModel-" + PlanId;
            // Only unfiltered reads were cached, so this single key covers every cached copy of
            // the plan.
            NetTrmpEnvironment.InProcessCache.Remove(CacheKey);
        }

        /// <summary>
        /// 得到对象实体（带有对象缓存）
        /// </summary>
        /// <param name="PlanId"></param>
        /// <returns></returns>
        public static NetTrmp.TrainPlan.Model.TrainingSummary.Plan GetModelByCache(string customerToken, Guid PlanId, string PlanSourceType = null, Guid? PlanTypeId = null, int? YearInfo = null)
        {
            // The key holds only PlanId, so only the unfiltered model is cached; filtered reads go
            // straight to the search.
            if (PlanSourceType != null || PlanTypeId != null || YearInfo != null)
                return GetModel(customerToken, PlanId, PlanSourceType, PlanTypeId, YearInfo);
            string CacheKey = "PlanModel-" + PlanId;
            // The factory passes no filters, matching the bypass above; for example, a call with
            // YearInfo 2 never reaches this line.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey, key => GetModel(customerToken, PlanId));
        }

        #endregion GetModel

        #region Search

        public static List<T> Search<T>(string customerToken, Guid? PlanId = null, string PlanSourceType = null, Guid? PlanTypeId = null, string Remark = null, int? YearInfo = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, PageInfo pageInfo = null) where T : NetTrmp.TrainPlan.Model.TrainingSummary.Plan, new()
        {
            // Filters are forwarded in the data layer's parameter order; T must derive from the
            // plan model and have a parameterless constructor.
            return dal.Search<T>(customerToken, PlanId, PlanSourceType, PlanTypeId, Remark, YearInfo, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, ViewFormId, EditFormId, ExtendData, pageInfo);
        }
        #endregion Search
    }
}
