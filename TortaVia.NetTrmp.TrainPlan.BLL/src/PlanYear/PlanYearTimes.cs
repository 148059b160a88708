/*
 * A static business-layer facade over the year-plan times data access object, which is created
 * once and shared by every call. Reads go through Search: GetModel takes the first match, and
 * GetModelByCache keeps that result in the in-process cache under a key built from PlanYearTimeId
 * alone. Update and Delete drop that cache entry before writing, so the next cached read goes back
 * to the data layer. Add and AddPlanyearTimes write without touching the cache.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    /// <summary>
    /// 年度计划关联培训次表
    /// </summary>
    public static class PlanYearTimes
    {
        /// <summary>
        /// 定义对应的IPlanYearTimes对象
        /// </summary>
        private static readonly IPlanYearTimes dal = DataAccess.CreatDalInstace<IPlanYearTimes>();

        /// <summary>
        /// 添加一条新记录
        /// </summary>
        /// <param name="customerToken">客户身份标识</param>
        /// <param name="model">PlanYearTimes实体对象</param>
        public static bool Add(string customerToken, TrainPlan.Model.PlanYear.PlanYearTimes model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条新记录
        /// </summary>
        /// <param name="customerToken">客户身份标识</param>
        /// <param name="model">PlanYearTimes实体对象</param>
        public static bool Update(string customerToken, TrainPlan.Model.PlanYear.PlanYearTimes model)
        {
            // The cache entry is removed first and the data-layer write follows. The entry is
            // cleared whether or not the write succeeds, and the write's result is returned as is.
            DeleteCache(customerToken, model.PlanYearTimeId);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条记录
        /// </summary>
        /// <param name="customerToken">客户身份标识</param>
        /// <param name="PlanYearTimeId">主键</param>
        public static bool Delete(string customerToken, Guid PlanYearTimeId)
        {
            DeleteCache(customerToken, PlanYearTimeId);
            return dal.Delete(customerToken, PlanYearTimeId);
        }

        /// <summary>
        /// 根据主键获取一个PlanYearTimes实体对象数据,如不存在,则为null
        /// </summary>
        /// <param name="customerToken">客户身份标识</param>
        /// <param name="PlanYearTimeId">主键</param>
        /// <param name="PlanYearDetailId">所属计划Id,来自年度计划表的PlanYearDetailId字段</param>
        /// <returns>返回PlanYearTimes实体对象</returns>
        public static TrainPlan.Model.PlanYear.PlanYearTimes GetModel(string customerToken, Guid PlanYearTimeId, Guid? PlanYearDetailId = null)
        {
            var items = Search<TrainPlan.Model.PlanYear.PlanYearTimes>(customerToken, PlanYearTimeId, PlanYearDetailId);
            // Search is given the id as a filter, and only the first matching item is returned. No
            // match, or a null list from the data layer, gives null.
            return items?.FirstOrDefault();
        }

        /// <summary>
        /// 根据主键删除缓存
        /// </summary>
        /// <param name="customerToken">客户身份标识</param>
        /// <param name="PlanYearTimeId">主键</param>
        public static void DeleteCache(string customerToken, Guid PlanYearTimeId)
        {
            // This key must match the one in GetModelByCache exactly. customerToken plays no part
            // in it, so the entry is shared across tokens.
            string cacheKey = "PlanYearTimesModel-" + PlanYearTimeId;
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }

        /// <summary>
        /// 根据主键获取一个PlanYearTimes缓存实体对象,如不存在,则为null
        /// </summary>
        /// <param name="customerToken">客户身份标识</param>
        /// <param name="PlanYearTimeId">主键</param>
        /// <param name="PlanYearDetailId">所属计划Id,来自年度计划表的PlanYearDetailId字段</param>
        /// <returns>返回PlanYearTimes实体对象</returns>
        public static TrainPlan.Model.PlanYear.PlanYearTimes GetModelByCache(string customerToken, Guid PlanYearTimeId, Guid? PlanYearDetailId = null)
        {
            // PlanYearDetailId only filters the GetModel lookup made on a cache miss. Later hits
            // return the stored entry whatever detail id is passed.
            string cacheKey = "PlanYearTimesModel-" + PlanYearTimeId;
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken, PlanYearTimeId, PlanYearDetailId));
        }

        /// <summary>
        /// 搜索年度计划关联培训次表的数据集
        /// </summary>
        /// <param name="customerToken">客户身份标识</param>
        /// <param name="PlanYearTimeId">主键</param>
        /// <param name="PlanYearDetailId">所属计划Id,来自年度计划表的PlanYearDetailId字段</param>
        /// <param name="StartTime">年度计划开始日期</param>
        /// <param name="EndTime">年度计划截止日期(保存后不可修改)</param>
        /// <param name="pageInfo">批量获取数据条件</param>
        /// <returns>返回符合条件的泛型列表</returns>
        public static List<T> Search<T>(string customerToken, Guid? PlanYearTimeId = null, Guid? PlanYearDetailId = null, DateTime? StartTime = null, DateTime? EndTime = null,PageInfo pageInfo = null) where T : TrainPlan.Model.PlanYear.PlanYearTimes, new()
        {
            // All filters are optional and are passed through unchanged; leaving them all out
            // leaves selection and paging to the data layer.
            return dal.Search<T>(customerToken, PlanYearTimeId, PlanYearDetailId, StartTime, EndTime, pageInfo);
        }

        /// <summary>
        /// Passes the whole detail model to the data layer and returns its result. As with Add, no
        /// cache entry is removed.
        /// </summary>
        public static bool AddPlanyearTimes(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail planyear_detail_model)
        {
            return dal.AddPlanyearTimes(customerToken, planyear_detail_model);
        }
    }
}
