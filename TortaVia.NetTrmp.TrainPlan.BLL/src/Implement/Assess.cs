/*
 * Business-layer front for assessment records. Each call forwards to the IAssess data layer, and
 * single records can be read through an in-process cache keyed "AssessModel-{token}-{AssessId}".
 * Update and Delete drop that key before writing, so the next cached read reloads from the data
 * layer; Add clears nothing. GetModel is Search filtered by id and returning the first match, and
 * GetModelByCache wraps GetModel.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Implement;
using TortaVia.NetTrmp.TrainPlan.Model.Implement;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement
{
    public static class Assess
    {
        /// <summary>
        /// Data-layer instance created once and shared by all methods of the class.
        /// </summary>
        static readonly IAssess dal = DataAccess.CreatDalInstace<IAssess>();

        /// <summary>
        /// 添加培训班单期评估表，该表用于培训结束后进行评估。
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="model">培训班评估表实体</param>
        /// <returns>添加成功返回true, 添加失败返回false</returns>
        public static bool Add(string customerToken, Model.Implement.Assess model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新培训班单期评估表，该表用于培训结束后进行评估。
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="model">培训班评估表实体</param>
        /// <returns>更新成功返回true, 更新失败返回false</returns>
        public static bool Update(string customerToken, Model.Implement.Assess model)
        {
            // The key is removed even when the update then fails; that only costs one reload.
            DeleteCache(customerToken, model.AssessId);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 根据评估表主键标识删除评估表记录
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="AssessId">评估表主键标识</param>
        /// <returns>删除成功返回true, 删除失败返回false</returns>
        public static bool Delete(string customerToken, Guid AssessId)
        {
            // As in Update, the cache key is dropped before the data-layer delete runs.
            DeleteCache(customerToken, AssessId);
            return dal.Delete(customerToken,AssessId);
        }

        /// <summary>
        /// Returns null when no record matches, or when Search returns null because of the ?.
        /// operator. ImpId and PeriodId narrow the match further.
        /// </summary>
        public static Model.Implement.Assess GetModel(string customerToken, Guid AssessId
            , Guid? ImpId = null, Guid? PeriodId = null)
        {
            return Search<Model.Implement.Assess>(customerToken, AssessId: AssessId
                , ImpId: ImpId, PeriodId: PeriodId)?.FirstOrDefault();
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="AssessId"></param>
        public static void DeleteCache(string customerToken, Guid AssessId)
        {
            // This must build the same string as GetModelByCache, or cached entries would never be
            // removed.
            string cacheKey = string.Format("AssessModel-{0}-{1}", customerToken, AssessId);
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }

        /// <summary>
        /// The cache key holds only the token and AssessId, so only calls without ImpId and
        /// PeriodId filters use the cache; filtered calls read the data layer directly.
        /// </summary>
        public static Model.Implement.Assess GetModelByCache(string customerToken, Guid AssessId, Guid? ImpId = null, Guid? PeriodId = null)
        {
            if (ImpId.HasValue || PeriodId.HasValue)
            {
                return GetModel(customerToken, AssessId, ImpId: ImpId, PeriodId: PeriodId);
            }
            string cacheKey = string.Format("AssessModel-{0}-{1}", customerToken, AssessId);
            // Both filters are null here, so the cached entry is always the unfiltered record for
            // this id.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken, AssessId, ImpId: ImpId, PeriodId: PeriodId));
        }

        public static List<T> Search<T>(string customerToken, Guid? AssessId = null, Guid? ImpId = null
            , Guid? PeriodId = null, string Suggest = null, string ExistProblem = null, string Summary = null
            , Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, int? DeleteSign = null
            , string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null
            , PageInfo pageInfo = null) where T : Model.Implement.Assess, new()
        {
            // Every filter is passed through by name; what null filters and pageInfo mean is
            // decided by dal.Search.
            return dal.Search<T>(customerToken, AssessId: AssessId, ImpId: ImpId
                , PeriodId: PeriodId, Suggest: Suggest, ExistProblem: ExistProblem, Summary: Summary
                , ViewFormId: ViewFormId, EditFormId: EditFormId, ExtendData: ExtendData, DeleteSign: DeleteSign
                , Creator: Creator, CreateTime: CreateTime, UpdateUser: UpdateUser, UpdateTime: UpdateTime
                , pageInfo: pageInfo);
        }
    }
}
