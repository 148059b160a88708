/*
 * Business-layer front for a period's exam arrangements. Calls forward to the IExam data layer,
 * and single records are cached in process under "ExamModel-{token}-{ExamId}". Update and Delete
 * clear that key before the write, while DeleteExamALL clears it after; Add clears nothing.
 * GetModel reads through Search, and GetModelByCache wraps GetModel.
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
    public static class Exam
    {
        /// <summary>
        /// Data-layer instance created once and shared by all methods of the class.
        /// </summary>
        static readonly IExam dal = DataAccess.CreatDalInstace<IExam>();

        public static bool Add(string customerToken, Model.Implement.Exam model)
        {
            // Adds the record without touching the cache.
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新培训班考试安排，该表用于培训期间进行实时维护。
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="model">培训班考试安排实体</param>
        /// <returns>更新成功返回true, 更新失败返回false</returns>
        public static bool Update(string customerToken, Model.Implement.Exam model)
        {
            // Cleared before the write, so the next cached read reloads the exam.
            DeleteCache(customerToken, model.ExamId);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 根据培训班考试安排主键标识删除培训班考试安排记录
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="ExamId">培训班考试安排主键标识</param>
        /// <returns>删除成功返回true, 删除失败返回false</returns>
        public static bool Delete(string customerToken, Guid ExamId)
        {
            // The key is dropped first, then the data layer deletes the record.
            DeleteCache(customerToken, ExamId);
            return dal.Delete(customerToken, ExamId);
        }

        public static Model.Implement.Exam GetModel(string customerToken, Guid ExamId
            , Guid? ImpId = null, Guid? PeriodId = null)
        {
            // Returns null when no exam matches the id and the optional filters.
            return Search<Model.Implement.Exam>(customerToken, ExamId: ExamId
                , ImpId: ImpId, PeriodId: PeriodId)?.FirstOrDefault();
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="ExamId"></param>
        public static void DeleteCache(string customerToken, Guid ExamId)
        {
            // Must match the key format in GetModelByCache exactly, or the entry stays cached.
            string cacheKey = string.Format("ExamModel-{0}-{1}", customerToken, ExamId);
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }

        public static Model.Implement.Exam GetModelByCache(string customerToken, Guid ExamId, Guid? ImpId = null, Guid? PeriodId = null)
        {
            string cacheKey = string.Format("ExamModel-{0}-{1}", customerToken, ExamId);
            // ImpId and PeriodId are used only when the entry is missing, because the key holds
            // just the token and ExamId.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken, ExamId, ImpId: ImpId, PeriodId: PeriodId));
        }

        public static List<T> Search<T>(string customerToken, Guid? ExamId = null, Guid? ImpId = null, Guid? PeriodId = null
            , Guid? LinkExamId = null, string ExamName = null, string EvaluationMode = null, int? GradeWeight = null
            , int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null
            , DateTime? UpdateTime = null, PageInfo pageInfo = null) where T : Model.Implement.Exam, new()
        {
            // Forwards every filter, including the linked exam, name, evaluation mode and weight,
            // to the data layer by name.
            return dal.Search<T>(customerToken, ExamId: ExamId, ImpId: ImpId, PeriodId: PeriodId, LinkExamId: LinkExamId
                , ExamName: ExamName, EvaluationMode: EvaluationMode, GradeWeight: GradeWeight, DeleteSign: DeleteSign
                , Creator: Creator, CreateTime: CreateTime, UpdateUser: UpdateUser, UpdateTime: UpdateTime
                , pageInfo: pageInfo);
        }

        /// <summary>
        /// 全部删除
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="ExamID"></param>
        /// <param name="PeriodID"></param>
        /// <returns></returns>
        public static bool DeleteExamALL(string customerToken, Guid ExamID, Guid PeriodID)
        {
            // The cache entry for ExamID is cleared after the delete.
            bool result = dal.DeleteExamALL(customerToken, ExamID, PeriodID);
            DeleteCache(customerToken, ExamID);
            // Returns the data layer's result, which does not affect whether the cache was
            // cleared.
            return result;
        }
    }
}
