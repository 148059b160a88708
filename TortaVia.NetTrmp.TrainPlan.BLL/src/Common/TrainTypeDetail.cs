/*
 * Business layer for training type details, passing each call to one ITrainTypeDetail data-access
 * object. GetModel returns the first Search match for an id, and GetModelByCache memoises that
 * object in the in-process cache. Update and Delete first call the data layer and then remove the
 * cache entry, whatever the result. A later cached lookup therefore reloads from the store.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Common;
using System;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Common
{
    public static class TrainTypeDetail
    {
        /// <summary>
        /// Created once, on first use of the class, and shared by all calls.
        /// </summary>
        private static readonly ITrainTypeDetail dal = TrainPlan.DALFactory.DataAccess.CreatDalInstace<ITrainTypeDetail>();

        /// <summary>
        /// 是否存在 培训类型表
        /// 注释自动生成
        /// </summary>
        /// <returns></returns>
        public static bool Exists(string customerToken, Guid ID)
        {
            return dal.Exists(customerToken, ID);
        }

        /// <summary>
        /// 添加 培训类型表
        /// 注释自动生成
        /// </summary>
        /// <returns></returns>
        public static bool Add(string customerToken, TrainPlan.Model.Common.TrainTypeDetail model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 修改 培训类型表
        /// 注释自动生成
        /// </summary>
        /// <returns></returns>
        public static bool Update(string customerToken, TrainPlan.Model.Common.TrainTypeDetail model)
        {
            bool result = dal.Update(customerToken, model);
            // Eviction runs after the data-layer call and happens even if result is false. This
            // key must match the one built in GetModelByCache.
            NetTrmpEnvironment.InProcessCache.Remove("TrainTypeDetailModel-" + model.ID);
            return result;
        }

        /// <summary>
        /// 删除 培训类型表
        /// 注释自动生成
        /// </summary>
        /// <returns></returns>
        public static bool Delete(string customerToken, Guid ID)
        {
            bool result = dal.Delete(customerToken, ID);
            // As in Update, the entry is removed whether or not the delete succeeded.
            NetTrmpEnvironment.InProcessCache.Remove("TrainTypeDetailModel-" + ID);
            return result;
        }

        /// <summary>
        /// 获取培训类型表对象
        /// </summary>
        /// <returns></returns>
        public static TrainPlan.Model.Common.TrainTypeDetail GetModel(string customerToken, Guid ID)
        {
            // An empty Search result gives null; otherwise the first element is returned.
            var data = (from f in Search<TrainPlan.Model.Common.TrainTypeDetail>(customerToken, ID) select f).ToArray();
            if (data.Length <= 0)
                return null;
            return data[0];
        }

        /// <summary>
        /// 从缓存中获取培训类型表对象
        /// 该方式获取 与标准的model.Traininfo不同，如果不是需要自己增加的属性，不建议使用缓存查询
        /// </summary>
        /// <returns></returns>
        public static TrainPlan.Model.Common.TrainTypeDetail GetModelByCache(string customerToken, Guid ID)
        {
            // The key uses only the id, so records are shared across customer tokens.
            // Update and Delete remove the entry so the next lookup reloads it.
            string CacheKey = "TrainTypeDetailModel-" + ID;
            // The as cast makes an entry of any other type under this key count as a miss.
            object objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TrainPlan.Model.Common.TrainTypeDetail;
            if (objModel == null)
            {
                objModel = GetModel(customerToken, ID);
                // Null results are not cached, so an id with no record is queried again on each
                // call.
                if (objModel != null)
                    NetTrmpEnvironment.InProcessCache.Insert(CacheKey, objModel);
            }

            return objModel as TrainPlan.Model.Common.TrainTypeDetail;
        }

        /// <summary>
        /// 培训类型表查询
        /// 注释自动生成
        /// </summary>
        /// <returns></returns>
        public static T[] Search<T>(string customerToken,
            Guid? ID = null,
            Guid? TypeID = null,
            string Name = null,
            bool IsSearchOrderNum = false, int? OrderNum = null,
            PageInfo pageInfo = null) where T : TrainPlan.Model.Common.TrainTypeDetail, new()
        {
            // IsSearchOrderNum travels with OrderNum to the data layer; the other filters are
            // forwarded as given.
            return dal.Search<T>(customerToken,
                ID,
                TypeID,
                Name,
                IsSearchOrderNum, OrderNum,
                pageInfo);
        }
    }
}
