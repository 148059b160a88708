/*
 * Static business-layer entry point for take-re-type records that passes add, update, delete and
 * search calls to a data-access object created once when the class is first used. GetModel reuses
 * Search with only the id filter set, and GetModelByCache wraps GetModel in the in-process cache.
 * DeleteCache removes that same cache key. Update and Delete leave any cached model in place.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate
{
    public static class GQTakeReType
    {
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQTakeReType model)
        {
            return dal.Add(customerToken,model);
        }

        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQTakeReType model)
        {
            return dal.Update(customerToken,model);
        }

        public static bool Delete(string customerToken, Guid TypeId)
        {
            return dal.Delete(customerToken,TypeId);
        }
        public static TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQTakeReType GetModel(string customerToken, Guid TypeId)
        {
            // Every filter except TypeId is null, so the search matches by id alone. The result is
            // null when the list is null or empty.
            List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQTakeReType> list = Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQTakeReType>(customerToken, TypeId, null, null, null, null, null, null, null);
            return list?.FirstOrDefault();
        }

        public static void DeleteCache(string customerToken,  Guid TypeId)
    {
            // This key must match the one built in GetModelByCache. It holds only TypeId, so
            // customerToken has no effect on which entry is removed.
            string key = $"GQTakeReTypeModel-{TypeId}";
            NetTrmpEnvironment.InProcessCache.Remove(key);
    }

        public static TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQTakeReType GetModelByCache(string customerToken, Guid TypeId)
        {
            string key = $"GQTakeReTypeModel-{TypeId}";
            // The key ignores customerToken, so one cached model per TypeId serves every token.
            // GetModel runs through the lambda with the token of the call that supplies it.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, (k) => GetModel(customerToken, TypeId));
        }

        public static List<T> Search<T>(string customerToken, Guid? TypeId = null, string TypeName = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQTakeReType, new()
        {
            return dal.Search<T>(customerToken, TypeId, TypeName, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }

        /// <summary>
        /// This is a static readonly field, so every method shares one instance, created before any
        /// static method of the class runs.
        /// </summary>
        private static readonly IGQTakeReType dal = DataAccess.CreatDalInstace<IGQTakeReType>();
    }
}
