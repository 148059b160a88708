/*
 * Provides static add, update, delete and query calls for file evaluations over one data-access
 * object. Update and Delete first drop an in-process cache entry keyed by the record Id, then call
 * the data layer. GetModelByCache fills that same entry through GetModel, which is a Search
 * filtered only by Id. Add does not touch the cache.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.FileEvaluate;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.FileEvaluate
{
    /// <summary>
    /// 文档评价
    /// </summary>
    public static class FileEvaluate
    {
        /// <summary>
        /// Created once when the class is first used, and shared by every call.
        /// </summary>
        private static readonly IFileEvaluate dal = DataAccess.CreatDalInstace<IFileEvaluate>();

        /// <summary>
        /// 增加数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.FileEvaluate.FileEvaluate model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.FileEvaluate.FileEvaluate model)
        {
            // The cached entry is removed before the write. The next GetModelByCache therefore
            // reloads from the store, even if this update returns false.
            DeleteCache(customerToken, model.Id);
            return dal.Update(customerToken, model);
        }


        /// <summary>
        /// 删除数据
        /// </summary>
        public static bool Delete(string customerToken, Guid Id)
        {
            DeleteCache(customerToken, Id);
            return dal.Delete(customerToken, Id);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.FileEvaluate.FileEvaluate GetModel(string customerToken, Guid Id)
        {
            // Only the Id filter is set. The result is the first match, or null when the list is
            // null or empty.
            var list = Search<Model.FileEvaluate.FileEvaluate>(customerToken, Id: Id);
            return list?.FirstOrDefault();
        }

        /// <summary>
        /// 删除缓存
        /// </summary>
        public static void DeleteCache(string customerToken, Guid Id)
        {
            // The key holds only the Id, not customerToken. It must stay identical to the key
            // built in GetModelByCache, or stale entries would survive updates.
            var cacheKey = $"FileEvaluateModel-{Id}";
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }

        /// <summary>
        /// 从缓存中得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.FileEvaluate.FileEvaluate GetModelByCache(string customerToken, Guid Id)
        {
            var cacheKey = $"FileEvaluateModel-{Id}";
            // On a miss, the factory loads through GetModel, and the cache stores what it returns
            // under this key.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, (key) => FileEvaluate.GetModel(customerToken, Id));
        }

        /// <summary>
        /// 得到数据集合
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? Id = null, string Name = null, int? FileType = null, string Evaluator = null, string Payee = null, decimal? Cost = null, string Evaluate = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, int? Year = null, PageInfo pageInfo = null) where T : Model.FileEvaluate.FileEvaluate, new()
        {
            // Every filter left out is passed on as null, and paging is passed on as given.
            return dal.Search<T>(customerToken, Id, Name, FileType, Evaluator, Payee, Cost, Evaluate, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, Year, pageInfo);
        }
    }
}
