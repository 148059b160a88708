/*
 * Business-layer operations on the evaluator list of a training implementation class, each
 * forwarded to one shared data-access object. Existence checks, deletes and single-record reads
 * take the evaluator id plus an optional implementation id. GetModelByCache reads the in-process
 * cache directly and fills it from GetModel on a miss, storing only records that were found.
 * DeleteAll removes every evaluator of one implementation class in a single data-layer call, and
 * no write method here removes cached entries.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.Cache;


namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement
{
    /// <summary>
    /// 评估方案人员表
    /// </summary>
    public static class TrainImpEvaluator
    {
        /// <summary>
        /// Created once on first use of the class and shared by every method; the factory supplies
        /// the ITrainImpEvaluator implementation.
        /// </summary>
        private static readonly ITrainImpEvaluator dal = DALFactory.DataAccess.CreatDalInstace<ITrainImpEvaluator>();

        #region Exists

        public static bool Exists(string customerToken, Guid TrainEvaluatorId, Guid? TrainImpId = null)
        {
            // When TrainImpId is omitted, null is handed on, and the data layer decides how an
            // absent class id limits the check.
            return dal.Exists(customerToken, TrainEvaluatorId, TrainImpId);
        }
        #endregion Exists

        #region ICUD

        public static bool Add(string customerToken, NetTrmp.TrainPlan.Model.TrainImplement.TrainImpEvaluator model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, NetTrmp.TrainPlan.Model.TrainImplement.TrainImpEvaluator model)
        {
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid TrainEvaluatorId, Guid? TrainImpId = null)
        {
            return dal.Delete(customerToken, TrainEvaluatorId, TrainImpId);
        }
        #endregion ICUD

        #region GetModel

        public static NetTrmp.TrainPlan.Model.TrainImplement.TrainImpEvaluator GetModel(string customerToken, Guid TrainEvaluatorId, Guid? TrainImpId = null)
        {
            var search_result = Search<NetTrmp.TrainPlan.Model.TrainImplement.TrainImpEvaluator>(customerToken, TrainEvaluatorId: TrainEvaluatorId, TrainImpId: TrainImpId);

            // Returns the first row of the search, or null when the list comes back empty.
            if (search_result.Count > 0) return search_result[0]; else return null;

        }

        /// <summary>
        /// 得到对象实体（带有对象缓存）
        /// </summary>
        /// <param name="TrainEvaluatorId"></param>
        /// <returns></returns>
        public static NetTrmp.TrainPlan.Model.TrainImplement.TrainImpEvaluator GetModelByCache(string customerToken, Guid TrainEvaluatorId, Guid? TrainImpId = null)
        {
            string cacheKey = "TrainImpEvaluatorModel-" + TrainEvaluatorId;
            // The as cast turns both a missing entry and an entry of another type stored under
            // this key into null, and both are then treated as a miss.
            NetTrmp.TrainPlan.Model.TrainImplement.TrainImpEvaluator model = NetTrmpEnvironment.InProcessCache.Get(cacheKey) as NetTrmp.TrainPlan.Model.TrainImplement.TrainImpEvaluator;
            if (model == null)
            {
                model = GetModel(customerToken, TrainEvaluatorId, TrainImpId);
                // A null result is not stored, so a lookup for an evaluator that does not exist
                // goes to the data layer again on every call.
                if (model != null)
                    NetTrmpEnvironment.InProcessCache.Insert(cacheKey, model);
            }
            return model;
        }

        #endregion GetModel

        #region Search

        public static List<T> Search<T>(string customerToken, Guid? TrainEvaluatorId = null, Guid? TrainImpId = null, string StudentId = null, string StudentName = null, string CompanyId = null, string CompanyName = null, string RealIDCard = null, string Sex = null, string Job = null, string WorkType = null, int? Source = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null) where T : NetTrmp.TrainPlan.Model.TrainImplement.TrainImpEvaluator, new()
        {
            // Filters are forwarded in the data layer's parameter order; T must derive from the
            // evaluator model and have a parameterless constructor.
            return dal.Search<T>(customerToken, TrainEvaluatorId, TrainImpId, StudentId, StudentName, CompanyId, CompanyName, RealIDCard, Sex, Job, WorkType, Source, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
        #endregion Search

        #region DeleteAll

        /// <summary>
        /// 删除某一实施班的所有评估人员
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="impId"></param>
        /// <returns></returns>
        public static bool DeleteAll(string customerToken, Guid impId)
        {
            // Hands the whole class id to the data layer in one call instead of deleting
            // evaluators one by one; cached single records are not removed here.
            return dal.DeleteAll(customerToken, impId);
        }
        #endregion DeleteAll
    }
}
