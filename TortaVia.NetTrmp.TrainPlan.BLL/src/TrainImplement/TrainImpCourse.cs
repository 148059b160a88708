/*
 * Business-layer operations on course records inside a training implementation class, forwarded to
 * one shared data-access object. Each successful add, update or delete raises
 * ClassHourOrCostChangeEvent with the course's year, its implementation id and the TrainImp data
 * type; a write that the data layer reports as failed raises nothing. Reads go through Search.
 * GetModelByCache keeps single courses in the in-process cache under a key built from the course
 * id, and the write methods do not touch that cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.Ex;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;


namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement
{
    /// <summary>
    /// 课程实施表
    /// </summary>
    public static class TrainImpCourse
    {
        /// <summary>
        /// Created once when the class is first used and shared by all methods; the factory
        /// supplies the implementation of ITrainImpCourse.
        /// </summary>
        private static readonly ITrainImpCourse dal = DALFactory.DataAccess.CreatDalInstace<ITrainImpCourse>();

        #region ICUD

        public static bool Add(string customerToken, NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse model)
        {
            bool addResult = dal.Add(customerToken, model);
            if (addResult)
            {
                // Raised only after the data layer reports success; the event takes Year and
                // TrainImpId from the model passed in, so both must be set on it by the caller.
                ClassHourOrCostChangeEvent.OnChange(customerToken, model.Year, model.TrainImpId, (int)TortaVia.NetTrmp.Common.Enums.NetTrmpDataTypeEnum.TrainImp);
            }
            return addResult;
        }

        public static bool Update(string customerToken, NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse model)
        {
            bool result = dal.Update(customerToken, model);
            if (result)
            {
                // Uses the values on the updated model; if the update moved a course to another
                // TrainImpId, only the new id is passed to the event.
                ClassHourOrCostChangeEvent.OnChange(customerToken, model.Year, model.TrainImpId, (int)TortaVia.NetTrmp.Common.Enums.NetTrmpDataTypeEnum.TrainImp);
            }
            return result;
        }

        public static bool Delete(string customerToken, Guid TrainCourseId)
        {
            // The course is read before deleting so that its class can be recalculated afterwards.
            var model = GetModel(customerToken, TrainCourseId);
            // The delete runs even when the earlier read found nothing; in that case no event is
            // raised, because there is no year or class id to pass.
            bool result = dal.Delete(customerToken, TrainCourseId);
            if (result && model != null)
            {
                ClassHourOrCostChangeEvent.OnChange(customerToken, model.Year, model.TrainImpId, (int)TortaVia.NetTrmp.Common.Enums.NetTrmpDataTypeEnum.TrainImp);
            }
            return result;
        }
        #endregion ICUD

        #region GetModel

        public static NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse GetModel(string customerToken, Guid TrainCourseId, Guid? TrainImpId = null)
        {
            // Positional call: the two ids fill TrainCourseId and TrainImpId, the first two
            // filters in Search's parameter list, so reordering those parameters would change what
            // is matched.
            var search_result = Search<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse>(customerToken, TrainCourseId, TrainImpId);

            return search_result?.FirstOrDefault();

        }

        /// <summary>
        /// 删除对象缓存
        /// </summary>
        /// <param name="TrainCourseId"></param>
        public static void DeleteCache(string customerToken, Guid TrainCourseId)
        {
            string CacheKey = "TrainImpCourseModel-" + TrainCourseId;
            NetTrmpEnvironment.InProcessCache.Remove(CacheKey);
        }

        /// <summary>
        /// 得到对象实体（带有对象缓存）
        /// </summary>
        /// <param name="TrainCourseId"></param>
        /// <returns></returns>
        public static NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse GetModelByCache(string customerToken, Guid TrainCourseId, Guid? TrainImpId = null)
        {
            string CacheKey = "TrainImpCourseModel-" + TrainCourseId;
            // The key is built from TrainCourseId only; TrainImpId just narrows the read that
            // fills the entry.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey, key => GetModel(customerToken, TrainCourseId, TrainImpId));
        }

        #endregion GetModel

        #region Search

        public static List<T> Search<T>(string customerToken, Guid? TrainCourseId = null, Guid? TrainImpId = null, string CourseName = null, DateTime? BeginTime = null, DateTime? EndTime = null, string TeacherId = null, string TeacherName = null, int? TeacherType = null, decimal? CountClassHour = null, decimal? Cost = null, string Remark = null, int? Orders = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null) where T : NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse, new()
        {
            // Forwards every filter in the data layer's order; T lets callers request a subtype of
            // the course model that has a parameterless constructor.
            return dal.Search<T>(customerToken, TrainCourseId, TrainImpId, CourseName, BeginTime, EndTime, TeacherId, TeacherName, TeacherType, CountClassHour, Cost, Remark, Orders, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
        #endregion Search
    }
}
