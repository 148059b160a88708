/*
 * Business-layer entry point for assessment records of a training implementation. Every operation
 * forwards to one shared data-access object and passes the customer token through unchanged.
 * Single-record reads are built on Search, filtered by assessment id and optionally by
 * implementation id. GetModelByCache wraps that read in the in-process cache under a key made from
 * the assessment id alone. Add, Update and Delete leave that cache alone; DeleteCache is the
 * separate call that drops an entry.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using System.Linq;
using TortaVia.Cache;


namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement
{
    /// <summary>
    /// 培训实施表
    /// </summary>
    public static class TrainImpAssess
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every method here; the
        /// concrete type is whatever the factory returns for ITrainImpAssess.
        /// </summary>
        private static readonly ITrainImpAssess dal = DALFactory.DataAccess.CreatDalInstace<ITrainImpAssess>();

        #region ICUD

        public static bool Add(string customerToken, NetTrmp.TrainPlan.Model.TrainImplement.TrainImpAssess model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, NetTrmp.TrainPlan.Model.TrainImplement.TrainImpAssess model)
        {
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid AssessId)
        {
            return dal.Delete(customerToken, AssessId);
        }
        #endregion ICUD

        #region GetModel

        public static NetTrmp.TrainPlan.Model.TrainImplement.TrainImpAssess GetModel(string customerToken, Guid AssessId, Guid? ImpId = null)
        {
            var search_result = Search<NetTrmp.TrainPlan.Model.TrainImplement.TrainImpAssess>(customerToken, AssessId: AssessId, ImpId: ImpId);
            // The null-conditional covers a null search result as well as an empty list, so in
            // both cases the caller gets null rather than an exception.
            return search_result?.FirstOrDefault();

        }

        /// <summary>
        /// 删除对象缓存
        /// </summary>
        /// <param name="AssessId"></param>
        public static void DeleteCache(string customerToken, Guid AssessId)
        {
            string CacheKey = "TrainImpAssessModel-" + AssessId;
            // Builds the same key string as GetModelByCache; the customer token plays no part in
            // the key.
            NetTrmpEnvironment.InProcessCache.Remove(CacheKey);
        }

        /// <summary>
        /// 得到对象实体（带有对象缓存）
        /// </summary>
        /// <param name="AssessId"></param>
        /// <returns></returns>
        public static NetTrmp.TrainPlan.Model.TrainImplement.TrainImpAssess GetModelByCache(string customerToken, Guid AssessId, Guid? ImpId = null)
        {
            string CacheKey = "TrainImpAssessModel-" + AssessId;
            // The key holds only AssessId, so ImpId only narrows the lookup that fills the entry,
            // and every ImpId value for one assessment shares that key.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey, key => GetModel(customerToken, AssessId, ImpId));
        }

        #endregion GetModel

        #region Search

        public static List<T> Search<T>(string customerToken, Guid? AssessId = null, Guid? ImpId = null, string Suggest = null, string ExistProblem = null, string Summary = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null) where T : NetTrmp.TrainPlan.Model.TrainImplement.TrainImpAssess, new()
        {
            // T must derive from the assessment model and have a parameterless constructor, so the
            // data layer can create rows of a subtype the caller chooses; filters are forwarded in
            // the data layer's own parameter order.
            return dal.Search<T>(customerToken, AssessId, ImpId, Suggest, ExistProblem, Summary, ViewFormId, EditFormId, ExtendData, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }
        #endregion Search
    }
}
