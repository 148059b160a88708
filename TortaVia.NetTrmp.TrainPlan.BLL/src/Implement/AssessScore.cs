/*
 * Business-layer front for training-effect score records. Calls forward to the IAssessScore data
 * layer, and single records are cached in process under "AssessScoreModel-{token}-{Id}". Update
 * and Delete clear that key before writing; Add clears nothing. SaveList replaces an
 * implementation's scores in one data-layer call, then clears the keys of both the old and the
 * saved records.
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
    public static class AssessScore
    {
        /// <summary>
        /// Data-layer instance created once and shared by all methods of the class.
        /// </summary>
        static readonly IAssessScore dal = DataAccess.CreatDalInstace<IAssessScore>();

        /// <summary>
        /// 添加培训班培训效果评价表，该表用于培训结束后进行评估。
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="model">培训班教学评估表实体</param>
        /// <returns>添加成功返回true, 添加失败返回false</returns>
        public static bool Add(string customerToken, Model.Implement.AssessScore model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新培训班培训效果评价表，该表用于培训结束后进行评估。
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="model">培训班培训效果评价表实体</param>
        /// <returns>更新成功返回true, 更新失败返回false</returns>
        public static bool Update(string customerToken, Model.Implement.AssessScore model)
        {
            // Cleared before the write, so a later cached read reloads the updated record.
            DeleteCache(customerToken, model.Id);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 根据培训班培训效果评价表主键标识删除培训班培训效果评价表记录
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="Id">培训班培训效果评价表主键标识</param>
        /// <returns>删除成功返回true, 删除失败返回false</returns>
        public static bool Delete(string customerToken, Guid Id)
        {
            // The key is dropped first, then the data layer deletes the record.
            DeleteCache(customerToken, Id);
            return dal.Delete(customerToken, Id);
        }

        public static Model.Implement.AssessScore GetModel(string customerToken, Guid Id
            , Guid? ImpId = null, Guid? PeriodId = null)
        {
            // Returns null when nothing matches the id and the optional filters.
            return Search<Model.Implement.AssessScore>(customerToken, Id: Id
                , ImpId: ImpId, PeriodId: PeriodId)?.FirstOrDefault();
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="Id"></param>
        public static void DeleteCache(string customerToken, Guid Id)
        {
            // Must match the key format in GetModelByCache exactly, or the entry stays cached.
            string cacheKey = string.Format("AssessScoreModel-{0}-{1}", customerToken, Id);
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }

        public static Model.Implement.AssessScore GetModelByCache(string customerToken, Guid Id, Guid? ImpId = null, Guid? PeriodId = null)
        {
            // The key ignores ImpId and PeriodId, and they reach GetModel only when the entry is
            // missing. A cached record is then returned whatever filter values later calls pass.
            string cacheKey = string.Format("AssessScoreModel-{0}-{1}", customerToken, Id);
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken, Id, ImpId: ImpId, PeriodId: PeriodId));
        }

        public static List<T> Search<T>(string customerToken, Guid? Id = null, Guid? ImpId = null, Guid? PeriodId = null
            , string TeacherId = null, Guid? SatisfyTypeId = null, decimal? ResultScore = null, decimal? SumScore = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null) where T : Model.Implement.AssessScore, new()
        {
            // Forwards every filter, including teacher, satisfaction type and scores, to the data
            // layer by name.
            return dal.Search<T>(customerToken, Id: Id, ImpId: ImpId, PeriodId: PeriodId
                , TeacherId: TeacherId, SatisfyTypeId: SatisfyTypeId, ResultScore: ResultScore, SumScore: SumScore
                , DeleteSign: DeleteSign, Creator: Creator, CreateTime: CreateTime, UpdateUser: UpdateUser, UpdateTime: UpdateTime
                , pageInfo: pageInfo);
        }

        /// <summary>
        /// Saves the whole score list for an implementation in one data-layer call. Per-record
        /// cache entries for the previous and the saved records are cleared afterwards.
        /// </summary>
        public static bool SaveList(string customerToken, Guid ImpId, List<Model.Implement.AssessScore> data, Guid? PeriodId = null)
        {
            // Read before saving, so the ids of records the save may remove are still known
            // afterwards.
            var existing = Search<Model.Implement.AssessScore>(customerToken, ImpId: ImpId, PeriodId: PeriodId);
            bool result = dal.SaveList(customerToken, ImpId, PeriodId, data);
            // Runs whatever the save returned. Old and new lists are joined, so an Id present in
            // both is removed twice.
            foreach (var item in existing.Concat(data))
                DeleteCache(customerToken, item.Id);
            return result;
        }
    }
}
