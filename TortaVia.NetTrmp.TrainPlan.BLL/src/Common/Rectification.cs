/*
 * Business layer for rectification records, passing each call to one IRectification data-access
 * object. Update and Delete first remove the record's in-process cache entry and then call the
 * data layer, so a later GetModelByCache reads the store again. GetModel returns the first Search
 * match for an id, and GetModelByCache memoises that result under a key built from the id alone.
 * UpdateReadState changes records in bulk without touching the cache.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Common;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Common
{
    /// <summary>
    /// 整改记录 业务逻辑
    /// </summary>
    public static class Rectification
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every call on this class.
        /// </summary>
        private static readonly IRectification dal = TrainPlan.DALFactory.DataAccess.CreatDalInstace<IRectification>();

        /// <summary>
        /// 添加 整改记录
        /// 注释自动生成
        /// </summary>
        /// <returns></returns>
        public static bool Add(string customerToken, TrainPlan.Model.Common.Rectification model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 修改 整改记录
        /// 注释自动生成
        /// </summary>
        /// <returns></returns>
        public static bool Update(string customerToken, TrainPlan.Model.Common.Rectification model)
        {
            // The cache entry is removed before the update and stays removed even if dal.Update
            // returns false; the next GetModelByCache then loads from the store.
            DeleteCache(customerToken, model.RecitifiedId);

            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除 整改记录
        /// 注释自动生成
        /// </summary>
        /// <returns></returns>
        public static bool Delete(string customerToken, Guid RecitifiedId)
        {
            // The entry is removed whether or not the delete succeeds, so a later cached lookup
            // goes back to the data layer.
            DeleteCache(customerToken, RecitifiedId);

            return dal.Delete(customerToken, RecitifiedId);
        }

        /// <summary>
        /// 获取整改记录对象
        /// </summary>
        /// <returns></returns>
        public static TrainPlan.Model.Common.Rectification GetModel(string customerToken, Guid RecitifiedId, Guid? ProjId = null)
        {
            // Filters by RecitifiedId and passes ProjId through, with all other filters null. The
            // ?. operator and FirstOrDefault make both a null result and an empty list return
            // null.
            return Search<TrainPlan.Model.Common.Rectification>(customerToken, RecitifiedId, null, null, null, ProjId)?.FirstOrDefault();
        }

        /// <summary>
        /// 删除某条数据的缓存
        /// </summary>
        /// <param name="customerToken">Customer token.</param>
        /// <param name="RecitifiedId">Recitified identifier.</param>
        public static void DeleteCache(string customerToken, Guid RecitifiedId)
        {
            // This key must stay identical to the one built in GetModelByCache, or removal would
            // miss the cached object.
            string key = "RectificationModel-" + RecitifiedId;
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        /// <summary>
        /// 从缓存中获取整改记录对象
        /// 该方式获取 与标准的model.Traininfo不同，如果不是需要自己增加的属性，不建议使用缓存查询
        /// </summary>
        /// <returns></returns>
        public static TrainPlan.Model.Common.Rectification GetModelByCache(string customerToken, Guid RecitifiedId, Guid? ProjId = null)
        {
            string CacheKey = "RectificationModel-" + RecitifiedId;
            // On a miss, the factory runs GetModel. The key holds only the id, so customerToken
            // and ProjId shape only the first load; later calls with the same id get the cached
            // object.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache<TrainPlan.Model.Common.Rectification>(
                CacheKey, key => Rectification.GetModel(customerToken, RecitifiedId, ProjId));
        }

        /// <summary>
        /// 整改记录查询
        /// 注释自动生成
        /// </summary>
        /// <returns></returns>
        public static List<T> Search<T>(string customerToken,
            Guid? RecitifiedId = null,
            int? ProjType = null,
            int? YearInfo = null,
            Guid? AuditNodeId = null,
            Guid? ProjId = null,
            Guid? ProjId2 = null,
            string Reason = null,
            int? IsRead = null,
            DateTime? UpdateTime = null,
            string UpdatePerson = null,
            string Creator = null,
            DateTime? AddTime = null,
            int? DelSign = null,
            PageInfo pageInfo = null) where T : TrainPlan.Model.Common.Rectification, new()
        {
            // Every filter is forwarded in the same order as the data-layer signature. The T
            // constraint lets callers ask for a derived row type such as RectificationEx.
            return dal.Search<T>(customerToken,
                RecitifiedId,
                ProjType,
                YearInfo,
                AuditNodeId,
                ProjId,
                ProjId2,
                Reason,
                IsRead,
                UpdateTime,
                UpdatePerson,
                Creator,
                AddTime,
                DelSign,
                pageInfo);
        }

        /// <summary>
        /// 批量修改已读状态
        /// </summary>
        /// <returns><c>true</c>, if read state was updated, <c>false</c> otherwise.</returns>
        /// <param name="customerToken">Customer token.</param>
        /// <param name="username">Username.</param>
        /// <param name="rectifyIdArray">Rectify identifier array.</param>
        public static bool UpdateReadState(string customerToken,string username, string[] rectifyIdArray)
        {
            // Updates read state for all ids in the array in one data-layer call. It does not
            // touch the cache, so objects already cached by GetModelByCache are not refreshed
            // here.
            return dal.UpdateReadState(customerToken, username, rectifyIdArray);
        }

    }
}
