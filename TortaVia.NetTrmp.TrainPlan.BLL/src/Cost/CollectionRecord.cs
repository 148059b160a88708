/*
 * Static facade over the data-access layer for collection records, adding an in-process cache for
 * single-record reads. All reads and writes go through one shared data-access instance. Update and
 * Delete evict the record's cache entry before writing, and GetModelByCache fills that entry on a
 * miss through GetModel, which takes the first result of Search.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Cost;
using TortaVia.NetTrmp.TrainPlan.Model.Cost;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CollectionRecordModel = TortaVia.NetTrmp.TrainPlan.Model.Cost.CollectionRecord;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Cost
{
    /// <summary>
    /// 领款记录
    /// </summary>
    public static class CollectionRecord
    {
        /// <summary>
        /// Created once when the class is first used and shared by every method, so all calls go to
        /// the same data-access implementation.
        /// </summary>
        private static readonly ICollectionRecord dal = DataAccess.CreatDalInstace<ICollectionRecord>();

        public static bool Add(string customerToken, CollectionRecordModel model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, CollectionRecordModel model)
        {
            // Evicting before the write means the next GetModelByCache reloads from the data
            // layer, even when the update returns false.
            DeleteCache(model.Id);
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid Id)
        {
            DeleteCache(Id);
            return dal.Delete(customerToken, Id);
        }

        public static CollectionRecordModel GetModel(string customerToken, Guid Id, int? Year = null)
        {
            // Searches by Id, and by Year when given, and returns the first match, or null when
            // nothing matches.
            return Search<CollectionRecordModel>(customerToken, Id: Id, Year: Year)?.FirstOrDefault();
        }

        public static void DeleteCache(Guid Id)
        {
            // This key format must stay identical to the one in GetModelByCache, or eviction will
            // miss the cached entry.
            string key = $"CollectionRecordModel-{Id}";
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        public static CollectionRecordModel GetModelByCache(string customerToken, Guid Id, int? Year = null)
        {
            string key = $"CollectionRecordModel-{Id}";
            // The key holds only Id, so Year and customerToken matter only on the miss that fills
            // the entry. Later calls get that entry whatever values they pass.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, k => GetModel(customerToken, Id, Year));
        }

        public static List<T> Search<T>(string customerToken,
       Guid? Id = null,
       Guid? PayeeId = null,
       int? Year = null,
       int? DeleteSign = null,
       string Creator = null,
       DateTime? CreateTime = null,
       string UpdateUser = null,
       DateTime? UpdateTime = null,
        PageInfo pageInfo = null
            ) where T : CollectionRecordModel, new()
        {
            return dal.Search<T>(customerToken, Id, PayeeId, Year, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }

        public static bool ImportMuliDataTran(string customerToken, List<CollectionRecordModel> collectionRecord)
        {
            return dal.ImportMuliDataTran(customerToken, collectionRecord);
        }
    }
}
