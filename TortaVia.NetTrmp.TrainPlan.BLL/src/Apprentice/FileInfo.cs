/*
 * Business layer over the file-info data access object, adding an in-process cache for
 * single-record reads. Reads go through Search, which forwards every filter to the DAL; GetModel
 * takes the first match, and GetModelByCache caches that result under a key built from the record
 * ID. Update and Delete remove the cached entry before writing, so a later cached read loads the
 * record again from the DAL.
 */
using TortaVia.Cache;
using TortaVia.Logger;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice;
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;
using TortaVia.NetTrmp.TrainPlan.DALFactory;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apprentice
{
    /// <summary>
    /// FileInfo业务逻辑类
    /// </summary>
    public static class FileInfo
    {
        /// <summary>
        /// The DAL instance is created once, when the class is first used, and shared by every
        /// static method.
        /// </summary>
        static readonly IFileInfo dal = DataAccess.CreatDalInstace<IFileInfo>();

        /// <summary>
        /// 新增
        /// </summary>
        /// <returns>成功失败</returns>
        public static bool Add(string customerToken, TrainPlan.Model.Apprentice.FileInfo model)
        {

            // Add leaves the cache alone; only reads through GetModelByCache put entries into it.
            return dal.Add(customerToken, model);

        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <returns>成功失败</returns>
        public static bool Update(string customerToken, TrainPlan.Model.Apprentice.FileInfo model)
        {
            // Removing the entry first means the next GetModelByCache call reloads the record
            // instead of returning the model from before the update.
            DeleteCache(customerToken, model.ID);
            return dal.Update(customerToken, model);
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public static bool Delete(string customerToken, Guid ID)
        {
            DeleteCache(customerToken, ID);
            return dal.Delete(customerToken, ID);
        }
        /// <summary>
        /// 以模型形式获取
        /// </summary>
        /// <returns></returns>
        public static TrainPlan.Model.Apprentice.FileInfo GetModel(string customerToken, Guid ID, Guid? ProjID = null, int? ProjType = null)
        {
            // ID, ProjID and ProjType are passed as Search filters, and the other filters stay
            // null.
            var models = Search<TrainPlan.Model.Apprentice.FileInfo>(customerToken, ID: ID, ProjID: ProjID, ProjType: ProjType);
            // Returns null when Search returns null or no rows; with several matches only the
            // first is used.
            return models?.FirstOrDefault();
        }

        /// <summary>
        /// 删除缓存
        /// </summary>
        /// <returns></returns>
        public static void DeleteCache(string customerToken, Guid ID)
        {
            // Must match the key format in GetModelByCache, or the removal misses the cached
            // entry.
            var key = $"FileInfoModel-{ID}";
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }
        /// <summary>
        /// 以模型形式获取 （有缓存的）
        /// </summary>
        /// <returns></returns>
        public static TrainPlan.Model.Apprentice.FileInfo GetModelByCache(string customerToken, Guid ID, Guid? ProjID = null, int? ProjType = null)
        {
            var key = $"FileInfoModel-{ID}";
            // On a miss the factory runs GetModel and its result is cached under the key; the key
            // holds only the ID, so later calls for the same ID with other ProjID or ProjType
            // values get the cached model.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, k => GetModel(customerToken, ID, ProjID, ProjType));
        }
        /// <summary>
        /// 查找
        /// </summary>
        /// <returns></returns>
        public static List<T> Search<T>(string customerToken, Guid? ID = null, Guid? ProjID = null, int? ProjType = null, Guid? FileID = null, string FileName = null, string Creator = null, DateTime? AddTime = null, DateTime? UpdateTime = null, string UpdatePerson = null, int? DelSign = null, PageInfo pageInfo = null) where T : Model.Apprentice.FileInfo, new()
        {

            // Pass-through to the DAL: T must be FileInfo or a subclass with a parameterless
            // constructor, and pageInfo is handed on for the DAL to page with.
            return dal.Search<T>(customerToken, ID: ID, ProjID: ProjID, ProjType: ProjType, FileID: FileID, FileName: FileName, Creator: Creator, AddTime: AddTime, UpdateTime: UpdateTime, UpdatePerson: UpdatePerson, DelSign: DelSign, pageInfo: pageInfo);
        }
    }
}
