/*
 * Passes create, read, update, delete and bulk-insert calls for course teacher records through to
 * a data-access object, with an in-process cache entry per record keyed by Id. Each record carries
 * a CourseId. CopyPlanCost in Helper rewrites that CourseId before calling AddList, so copied
 * teachers point at copied courses.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanCost;
using TortaVia.NetTrmp.TrainPlan.Model.PlanCost;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Enums;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanCost.Message;
using System.Linq;
using TortaVia.NetTrmp;
using TortaVia.Cache;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanCost
{
    public static class Teacher
    {
       /// <summary>
       /// Created by the factory when the type initializes, and shared by every call here.
       /// </summary>
       private static readonly ITeacher dal = DataAccess.CreatDalInstace<ITeacher>();

        /// <summary>
        /// 增加一条数据
        /// </summary>

        public static bool Add(string customerToken, Model.PlanCost.Teacher model)
        {
            return dal.Add(customerToken, model);
        }


        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, Model.PlanCost.Teacher model)
        {
            // The cache is cleared before writing, even if the update then fails, so the next
            // cached read reloads.
            DeleteCache(customerToken, model.Id);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid Id)
        {
            DeleteCache(customerToken, Id);
            return dal.Delete(customerToken, Id);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        public static Model.PlanCost.Teacher GetModel(string customerToken, Guid Id, int? Year = null, int? ProjType = null, Guid? ProjId = null)
        {
            // Null when Search returns null or no teacher matches Id and the optional filters.
            return Search<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher>(customerToken, Id, Year, ProjType, ProjId)?.FirstOrDefault();
        }

        public static void DeleteCache(string customerToken, Guid Id)
        {
            // Must match the key text in GetModelByCache, or a stale entry survives. customerToken
            // is not included.
            string cacheKey = $"TeacherModel-{Id}";
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }

        public static Model.PlanCost.Teacher GetModelByCache(string customerToken, Guid Id, int? Year = null, int? ProjType = null, Guid? ProjId = null)
        {
            string cacheKey = $"TeacherModel-{Id}";
            // Only Id forms the key. Year, ProjType and ProjId affect just the GetModel load the
            // factory performs.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken, Id, Year, ProjType, ProjId));
        }


        /// <summary>
        /// 查询数据
        /// </summary>
        /// <typeparam name="T">查询类型</typeparam>
        public static List<T> Search<T>(string customerToken, Guid? Id = null, int? Year = null, int? ProjType = null, Guid? ProjId = null, Int32? Period = null, Guid? CourseId = null, decimal? ClassHour = null, decimal? Cost = null, Int32? ISExternal = null, string TeacherId = null, string TeacherName = null, string JobTitle = null, string Job = null, string Qualification = null, Guid? TeacherType = null, Guid? TeacherLevel = null, Int32? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher, new()
        {
            // Arguments go by position, so their order must track the data-access Search signature
            // exactly.
            return dal.Search<T>(customerToken, Id, Year, ProjType, ProjId, Period, CourseId, ClassHour, Cost, ISExternal, TeacherId, TeacherName, JobTitle, Job, Qualification, TeacherType, TeacherLevel,DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }

        /// <summary>
        /// 批量操作
        /// </summary>
        public static bool AddList(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher> teachers)
        {
            // Does no cache work. Callers must have set CourseId to the course these teachers
            // belong to.
            return dal.AddList(customerToken, teachers);
        }
    }
}
