/*
 * Business-layer access to operation records: adds, updates, deletes and searches pass through to
 * a data-access object created once, and single records are read through the shared in-process
 * cache, keyed by customer token and Id. Update and Delete remove that cache entry before writing,
 * so the next GetModelByCache call reloads from the data layer. OperationRecordEx adds a creator
 * display name looked up from the people service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Common;
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Common
{
    /// <summary>
    /// Operation record access; single models are cached by customer and Id.
    /// </summary>
    public static class OperationRecord
    {
        private static readonly IOperationRecord dal = DataAccess.CreatDalInstace<IOperationRecord>();

 
        public static bool Add(string customerToken, Model.Common.OperationRecord model)
        {
            return dal.Add(customerToken, model);
        }
        public static bool Update(string customerToken, Model.Common.OperationRecord model)
        {
            // The entry is evicted before the write; if the write then fails, the entry is still
            // gone, which only costs a reload.
            DeleteCache(customerToken, model.Id);
            return dal.Update(customerToken, model);
        }
        public static bool Delete(string customerToken, Guid Id)
        {
            DeleteCache(customerToken, Id);
            return dal.Delete(customerToken, Id);
        }
        public static Model.Common.OperationRecord GetModel(string customerToken, Guid Id, int? Year = null, int? ProjType = null, Guid? ProjId = null)
        {
            // Because of the null-conditional, a null Search result and an empty one both give
            // null.
            return Search<Model.Common.OperationRecord>(customerToken, Id, Year: Year, ProjType: ProjType, ProjId: ProjId)?.FirstOrDefault();
        }
        public static void DeleteCache(string customerToken, Guid Id)
        {
            // The key includes the customer token, matching the key GetModelByCache builds; both
            // must stay the same for removal to work.
            string key = "OperationRecordModel-" + customerToken + "-" + Id;
            TortaVia.NetTrmp.NetTrmpEnvironment.InProcessCache.Remove(key);
        }
        public static Model.Common.OperationRecord GetModelByCache(string customerToken, Guid Id, int? Year = null, int? ProjType = null, Guid? ProjId = null)
        {
            string key = "OperationRecordModel-" + customerToken + "-" + Id;
            // Year, ProjType and ProjId only shape the query on a miss; a cached entry is returned
            // for the token and Id whatever filters a later call passes.
            return TortaVia.NetTrmp.NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, (cacheKey) =>
            {
                return GetModel(customerToken, Id, Year, ProjType, ProjId);
            });
        }
        public static List<T> Search<T>(string customerToken, Guid? Id = null, int? Year = null, int? ProjType = null, Guid? ProjId = null, Guid? Proj2Id = null, Guid? StepId = null, int? State = null, string Msg = null, DateTime? UpdateTime = null, string UpdatePerson = null, string Creator = null, DateTime? AddTime = null, int? DelSign = null, PageInfo pageInfo = null) where T : Model.Common.OperationRecord, new()
        {
            return dal.Search<T>(customerToken, Id, Year, ProjType, ProjId, Proj2Id, StepId, State, Msg, UpdateTime, UpdatePerson, Creator, AddTime, DelSign, pageInfo);
        }
    }

    public class OperationRecordEx : Model.Common.OperationRecord
    {
        /// <summary>
        /// Computed on each read: every access calls the people lookup again with the Creator
        /// username.
        /// </summary>
        public string CreateName => TortaVia.NetTrmp.Common.BLL.People.GetPeopleNameByUsername(Creator);
    }
}
