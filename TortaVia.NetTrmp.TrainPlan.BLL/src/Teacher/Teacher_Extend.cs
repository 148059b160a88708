/*
 * Static business layer for teacher extension rows, over one ITeacherExtend data access object.
 * Reads by teacher id go through Search, either directly or through an in-process cache keyed by
 * teacher id. Update and Delete drop that cache entry before calling the data layer, so the next
 * cached read loads the row again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.Teacher;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.Cache;

using TortaVia.Logger;
using Teacher_ExtendModel = TortaVia.NetTrmp.TrainPlan.Model.Teacher.Teacher_Extend;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Teacher
{
    /// <summary>
    /// 师资_教师扩展表的BLL类
    /// </summary>
    public static class Teacher_Extend
    {
        private static readonly ITeacherExtend dal = DataAccess.CreatDalInstace<ITeacherExtend>();

        /// <summary>
        /// Add passes straight to the data layer and does not touch the cache.
        /// </summary>
        public static bool Add(string customerToken, Teacher_ExtendModel model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, Teacher_ExtendModel model)
        {
            // The cache entry is removed before the write, whether or not the write succeeds.
            DeleteCache(customerToken, model.InTeacherId);
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid InTeacherId)
        {
            DeleteCache(customerToken, InTeacherId);
            return dal.Delete(customerToken, InTeacherId);
        }

        public static Teacher_ExtendModel GetModel(string customerToken, Guid InTeacherId)
        {
            // Takes the first extension row for the teacher, or null when there is none, so one
            // model stands for the teacher in the cache.
            return Search<Teacher_ExtendModel>(customerToken, InTeacherId: InTeacherId)?.FirstOrDefault();
        }

        public static void DeleteCache(string customerToken, Guid InTeacherId)
        {
            // The key leaves out customerToken and matches the key GetModelByCache uses; a
            // different key format here would leave stale entries behind.
            NetTrmpEnvironment.InProcessCache.Remove($"Teacher_ExtendModel-{InTeacherId}");
        }

        public static Teacher_ExtendModel GetModelByCache(string customerToken, Guid InTeacherId)
        {
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache($"Teacher_ExtendModel-{InTeacherId}", key => GetModel(customerToken, InTeacherId));
        }

        public static List<T> Search<T>(string customerToken,
            Guid? ExtendId = null,
            Guid? InTeacherId = null,
            Guid? LevelTypeId = null,
            string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null) where T : Teacher_ExtendModel, new()
        {
            // Filters are passed to the data layer by position, in the order of this signature.
            return dal.Search<T>(customerToken, ExtendId, InTeacherId, LevelTypeId, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }

    }
}
