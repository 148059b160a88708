/*
 * Wraps the other-expense data layer with one in-process cache entry per record, keyed by Id, plus
 * a change notification. Each change notifies listeners with the record's Year, ProjType and
 * ProjId, and only after the data layer reports success. AddList writes through without any
 * notification. GetModel reads one record through Search.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanCost;
using TortaVia.NetTrmp.TrainPlan.Model.PlanCost;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Enums;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanCost.Message;
using System.Linq;
using TortaVia.NetTrmp;
using TortaVia.Cache;
using TortaVia.NetTrmp.TrainPlan.IDAL;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanCost
{
    /// <summary>
    /// Static facade over the other expense data layer. Add, Update and Delete raise the class hour or cost
    /// change event.
    /// </summary>
    public static class RestsCost
    {
        private static readonly IRestsCost dal = DataAccess.CreatDalInstace<IRestsCost>();

        /// <summary>
        /// 增加一条数据
        /// </summary>

        public static bool Add(string customerToken, Model.PlanCost.RestsCost model)
        {
            var result = dal.Add(customerToken, model);
            if (result)
            {
                // Fires only when the insert succeeded, using the keys on the model that was
                // passed in.
                ClassHourOrCostChangeEvent.OnChange(customerToken, model.Year, model.ProjType, model.ProjId);
            }
            return result;
        }


        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, Model.PlanCost.RestsCost model)
        {
            var result = dal.Update(customerToken, model);
            if (result)
            {
                // Here the cache is cleared only after a successful update, so a failed update
                // leaves the cached copy in place.
                DeleteCache(customerToken, model.Id);
                ClassHourOrCostChangeEvent.OnChange(customerToken, model.Year, model.ProjType, model.ProjId);
            }
            return result;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid Id)
        {
            // Delete clears the cache and raises the change event after a successful delete, like Add and Update.
            var model = GetModel(customerToken, Id);
            // The record was read first because the event needs its Year, ProjType and ProjId,
            // while Delete receives only an Id. The cache entry is removed before the delete,
            // regardless of its result.
            DeleteCache(customerToken, Id);
            var result = dal.Delete(customerToken, Id);
            // If no record matched the Id, model is null, and no event is raised even when the
            // delete reports success.
            if (result && model != null)
            {
                ClassHourOrCostChangeEvent.OnChange(customerToken, model.Year, model.ProjType, model.ProjId);
            }
            return result;
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        public static Model.PlanCost.RestsCost GetModel(string customerToken, Guid Id, int? Year = null, int? ProjType = null, Guid? ProjId = null)
        {
            // Returns null when Search returns null or no row matches Id and the optional filters.
            return Search<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.RestsCost>(customerToken, Id, Year, ProjType, ProjId)?.FirstOrDefault();
        }

        public static void DeleteCache(string customerToken, Guid Id)
        {
            string cacheKey = $"RestsCostModel-{Id}";
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }

        public static Model.PlanCost.RestsCost GetModelByCache(string customerToken, Guid Id, int? Year = null, int? ProjType = null, Guid? ProjId = null)
        {
            string cacheKey = $"RestsCostModel-{Id}";
            // Must use the same key text as DeleteCache. The filter arguments reach only the
            // GetModel call and play no part in the key.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken, Id, Year, ProjType, ProjId));
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <typeparam name="T">查询类型</typeparam>
        public static List<T> Search<T>(string customerToken, Guid? Id = null, int? Year = null, int? ProjType = null, Guid? ProjId = null, Guid? CostTypeId = null, decimal? OneCost = null, Int32? Number = null, string Remark = null, Int32? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanCost.RestsCost, new()
        {
            // Arguments go by position, so their order must match the data-access Search
            // parameters.
            return dal.Search<T>(customerToken, Id, Year, ProjType, ProjId, CostTypeId, OneCost, Number, Remark, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }

        /// <summary>
        /// 批量插入
        /// </summary>
        public static bool AddList(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.RestsCost> restsCosts)
        {
            // Skips both the cache and the change event. CopyPlanCost in Helper uses it for copied
            // expenses.
            return dal.AddList(customerToken, restsCosts);
        }
    }
}
