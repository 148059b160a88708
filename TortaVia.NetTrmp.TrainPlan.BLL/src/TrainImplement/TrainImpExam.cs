/*
 * Business-layer operations on exam arrangements attached to a training implementation class. Add,
 * Update and Delete forward straight to the shared data-access object. Single reads take the first
 * match from Search, and GetModelByCache stores them in the in-process cache under a key made from
 * the exam-arrangement id. No method in this class removes cache entries.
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
    /// 考试安排表
    /// </summary>
    public static class TrainImpExam
    {
        /// <summary>
        /// Created once on first use and shared by every method; the factory supplies the
        /// ITrainImpExam implementation.
        /// </summary>
        private static readonly ITrainImpExam dal = DALFactory.DataAccess.CreatDalInstace<ITrainImpExam>();

        #region ICUD

        public static bool Add(string customerToken, NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExam model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExam model)
        {
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid TrainExamId)
        {
            return dal.Delete(customerToken, TrainExamId);
        }
        #endregion ICUD

        #region GetModel

        public static NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExam GetModel(string customerToken, Guid TrainExamId, Guid? TrainImpId = null)
        {
            // Positional call: TrainExamId and TrainImpId fill Search's first two filters, and
            // ExamId, a separate filter for the exam itself, is left null.
            var search_result = Search<NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExam>(customerToken, TrainExamId, TrainImpId);

            return search_result?.FirstOrDefault();
        }

        /// <summary>
        /// 得到对象实体（带有对象缓存）
        /// </summary>
        /// <param name="TrainExamId"></param>
        /// <returns></returns>
        public static NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExam GetModelByCache(string customerToken, Guid TrainExamId, Guid? TrainImpId = null)
        {
            string CacheKey = "TrainImpExamModel-" + TrainExamId;
            // The key holds only TrainExamId, so TrainImpId just narrows the read that fills the
            // entry.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey, key => GetModel(customerToken, TrainExamId, TrainImpId));
        }

        #endregion GetModel

        #region Search

        public static List<T> Search<T>(string customerToken, Guid? TrainExamId = null, Guid? TrainImpId = null, Guid? ExamId = null, string ExamName = null, string ExamType = null, DateTime? BeginTime = null, DateTime? EndTime = null, string Remark = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null) where T : NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExam, new()
        {
            // Forwards every filter in the data layer's order; T must derive from the exam model
            // and have a parameterless constructor.
            return dal.Search<T>(customerToken, TrainExamId, TrainImpId, ExamId, ExamName, ExamType, BeginTime, EndTime, Remark, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
        #endregion Search
    }
}
