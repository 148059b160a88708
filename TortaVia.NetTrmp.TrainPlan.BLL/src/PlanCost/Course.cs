/*
 * Business layer for plan-cost course records, keyed by CourseId, that forwards to the course
 * data-access object and keeps two side effects in step with writes. After a write the data layer
 * reports as successful, cache entries under CourseModel-{CourseId} are removed and
 * ClassHourOrCostChangeEvent.OnChange is raised, carrying the course's Period when a single course
 * is involved. SaveData replaces a whole set of courses and teachers for one year, project type
 * and project, so it collects the old courses first in order to clear their cache entries
 * afterwards. Teacher lists are read straight from the data layer as DataTables.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanCost.Message;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanCost;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.Model.PlanCost;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanCost
{
    public static class Course
    {
        /// <summary>
        /// Created once by the factory and shared by all static methods in this class.
        /// </summary>
        private static readonly ICourse dal = DALFactory.DataAccess.CreatDalInstace<ICourse>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course model)
        {
            var changed = dal.Add(customerToken, model);
            if (changed)
            {
                // Unlike the book change, the event here also carries the course's Period.
                ClassHourOrCostChangeEvent.OnChange(customerToken, model.Year, model.ProjType, model.ProjId, model.Period);
            }
            return changed;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course model)
        {
            var changed = dal.Update(customerToken, model);
            if (changed)
            {
                // Removed only when the update reported a change.
                DeleteCache(customerToken, model.CourseId);
                ClassHourOrCostChangeEvent.OnChange(customerToken, model.Year, model.ProjType, model.ProjId, model.Period);
            }
            return changed;
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid CourseId)
        {
            // Read first so the change event can still use the Year, ProjType, ProjId and Period
            // of the course being deleted.
            var model = GetModel(customerToken, CourseId);
            // Removed before the delete runs and regardless of its outcome.
            DeleteCache(customerToken, CourseId);
            var changed = dal.Delete(customerToken, CourseId);
            if (changed && model != null)
            {
                ClassHourOrCostChangeEvent.OnChange(customerToken, model.Year, model.ProjType, model.ProjId, model.Period);
            }
            return changed;
        }
        public static TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course GetModel(string customerToken, Guid CourseId, int? Year = null, int? ProjType = null, Guid? ProjId = null)
        {
            return Search<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course>(customerToken,
                                            CourseId: CourseId,
                                            Year: Year,
                                            ProjType: ProjType,
                                            ProjId: ProjId)?.FirstOrDefault();
        }
        public static void DeleteCache(string customerToken, Guid CourseId)
        {
            // The key is built from CourseId alone, so customerToken has no effect on which entry
            // is removed.
            var key = $"CourseModel-{CourseId}";
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }
        public static TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course GetModelByCache(string customerToken, Guid CourseId, int? Year = null, int? ProjType = null, Guid? ProjId = null)
        {
            var key = $"CourseModel-{CourseId}";
            // A cached course is returned for its CourseId whatever Year, ProjType or ProjId are
            // passed; those filters apply only when the entry is first loaded.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, (k) =>
                  GetModel(customerToken, CourseId, Year, ProjType, ProjId)
            );
        }


        /// <summary>
        /// 查询记录 - 根据条件
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? CourseId = null, int? Year = null, int? ProjType = null, Guid? ProjId = null, int? Period = null, String Name = null, decimal? ClassHour = null, decimal? Cost = null, String TeachForm = null, DateTime? BTime = null, DateTime? ETime = null, String Remark = null, int? DeleteSign = null, String Creator = null, DateTime? CreateTime = null, String UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course, new()
        {
            return dal.Search<T>(customerToken, CourseId, Year, ProjType, ProjId, Period, Name, ClassHour, Cost, TeachForm, BTime, ETime, Remark, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }

        /// <summary>
        /// 批量增加数据
        /// </summary>
        public static bool AddList(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course> courses)
        {
            return dal.AddList(customerToken, courses);
        }

        public static bool SaveData(string customerToken, int year, int projType, Guid projId, List<Model.PlanCost.Course> courses, List<Model.PlanCost.Teacher> teachers, int? period = null)
        {
            // Must run before dal.SaveData so it captures the courses the save may replace, whose
            // cache entries are cleared below. A null period is passed on as a null filter.
            var oldCourses = Search<Model.PlanCost.Course>(customerToken, Year: year, ProjType: projType, ProjId: projId, Period: period);
            var changed = dal.SaveData(customerToken, year, projType, projId, courses, teachers, period);
            if (changed)
            {
                // A null result from Search is treated as an empty list, so no entries are
                // cleared.
                foreach (var oldCourse in oldCourses ?? new List<Model.PlanCost.Course>())
                {
                    DeleteCache(customerToken, oldCourse.CourseId);
                }
                // The event is raised for the whole project without a Period, even when a period
                // was given.
                ClassHourOrCostChangeEvent.OnChange(customerToken, year, projType, projId);
            }
            return changed;
        }

        public static bool UpdateTran(string customerToken, Model.PlanCost.Course courses, List<Model.PlanCost.Teacher> teacherList)
        {
            var changed = dal.UpdateTran(customerToken, courses, teacherList);
            if (changed)
            {
                // Course and teacher list are saved in one data-layer call; on success the
                // course's cache entry is cleared and the event carries its Period.
                DeleteCache(customerToken, courses.CourseId);
                ClassHourOrCostChangeEvent.OnChange(customerToken, courses.Year, courses.ProjType, courses.ProjId, courses.Period);
            }
            return changed;
        }

        /// <summary>
        /// Passed straight to the data layer, with no caching and no change event.
        /// </summary>
        public static DataTable GetTeacherTypeList(string customerToken, string userName, int year, PageInfo pageInfo = null)
        {
            return dal.GetTeacherTypeList(customerToken, userName, year, pageInfo);
        }

        /// <summary>
        /// 获取外部师资明细
        /// </summary>
        public static DataTable GetExternalTeacherList(string customerToken, Guid teacherId, PageInfo pageInfo = null)
        {
            return dal.GetExternalTeacherList(customerToken, teacherId, pageInfo);
        }
    }
}
