/*
 * Business-layer operations on teachers assigned to a plan type, forwarded to one shared
 * data-access object. Search can filter by the teacher-assignment id, but the single-record
 * methods are keyed by plan type id. GetModel returns the first assignment found for a plan type
 * and optional year, and the in-process cache holds one entry per plan type. Update and Delete
 * drop that entry before writing.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainingSummary;
using TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary;
using System.Linq;
using TortaVia.Cache;


namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainingSummary
{
    /// <summary>
    /// 类别讲师表
    /// </summary>
    public static class TypeTeacher
    {
        /// <summary>
        /// Created once on first use and shared by every method; the factory supplies the
        /// ITypeTeacher implementation.
        /// </summary>
        private static readonly ITypeTeacher dal = DALFactory.DataAccess.CreatDalInstace<ITypeTeacher>();

        #region ICUD

        public static bool Add(string customerToken, NetTrmp.TrainPlan.Model.TrainingSummary.TypeTeacher model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, NetTrmp.TrainPlan.Model.TrainingSummary.TypeTeacher model)
        {
            // The cache key comes from the model's PlanTypeId, not from its own TypeTeacherId.
            DeleteCache(customerToken, model.PlanTypeId);
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid PlanTypeId)
        {
            DeleteCache(customerToken, PlanTypeId);
            // The data layer's Delete receives the plan type id, and which rows that removes is
            // decided there.
            return dal.Delete(customerToken, PlanTypeId);
        }
        #endregion ICUD

        #region GetModel

        public static NetTrmp.TrainPlan.Model.TrainingSummary.TypeTeacher GetModel(string customerToken, Guid PlanTypeId, int? YearInfo = null)
        {
            // Named arguments skip Search's first filter, TypeTeacherId; when a plan type has
            // several teachers, only the first row the search returns is kept.
            var search_result = Search<NetTrmp.TrainPlan.Model.TrainingSummary.TypeTeacher>(customerToken, PlanTypeId: PlanTypeId, YearInfo: YearInfo);

            return search_result?.FirstOrDefault();

        }

        /// <summary>
        /// 删除对象缓存
        /// </summary>
        /// <param name="PlanTypeId"></param>
        public static void DeleteCache(string customerToken, Guid PlanTypeId)
        {
            string CacheKey = "TypeTeacherModel-" + PlanTypeId;
            // Same key format as GetModelByCache, one entry per plan type id.
            NetTrmpEnvironment.InProcessCache.Remove(CacheKey);
        }

        /// <summary>
        /// 得到对象实体（带有对象缓存）
        /// </summary>
        /// <param name="PlanTypeId"></param>
        /// <returns></returns>
        public static NetTrmp.TrainPlan.Model.TrainingSummary.TypeTeacher GetModelByCache(string customerToken, Guid PlanTypeId, int? YearInfo = null)
        {
            string CacheKey = "TypeTeacherModel-" + PlanTypeId;
            // The key leaves out YearInfo, so all years of one plan type share this entry.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey, key => GetModel(customerToken, PlanTypeId, YearInfo));
        }

        #endregion GetModel

        #region Search

        public static List<T> Search<T>(string customerToken, Guid? TypeTeacherId = null, Guid? PlanTypeId = null, string TeacherId = null, string TeacherName = null, int? OrderNum = null, int? YearInfo = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null) where T : NetTrmp.TrainPlan.Model.TrainingSummary.TypeTeacher, new()
        {
            // Forwards every filter in the data layer's order; T must derive from the teacher
            // model and have a parameterless constructor.
            return dal.Search<T>(customerToken, TypeTeacherId, PlanTypeId, TeacherId, TeacherName, OrderNum, YearInfo, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
        #endregion Search
    }
}
