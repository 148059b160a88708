/*
 * Static business layer over one ILevelType data access object created by
 * DataAccess.CreatDalInstace. Most calls pass the customer token and their arguments straight
 * through. GetModel instead runs Search filtered by id and takes the first result, and
 * GetModelByCache keeps that result in the in-process cache.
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
using System.Web;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.Cache;

using TortaVia.Logger;
using LevelTypeModel = TortaVia.NetTrmp.TrainPlan.Model.Teacher.LevelType;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Teacher
{
    public static class LevelType
    {
        /// <summary>
        /// Created once for the type and shared by every call.
        /// </summary>
        private static readonly ILevelType dal = DataAccess.CreatDalInstace<ILevelType>();

        public static bool Exists(string customerToken, Guid LevelTypeId)
        {
            return dal.Exists(customerToken, LevelTypeId);
        }

        public static bool Add(string customerToken, LevelTypeModel model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, LevelTypeModel model)
        {
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid LevelTypeId)
        {
            return dal.Delete(customerToken, LevelTypeId);
        }

        public static LevelTypeModel GetModel(string customerToken, Guid LevelTypeId)
        {
            // Returns null when the search returns no rows or returns null.
            return Search<LevelTypeModel>(customerToken, LevelTypeId: LevelTypeId)?.FirstOrDefault();
        }

        public static LevelTypeModel GetModelByCache(string customerToken, Guid LevelTypeId)
        {
            // The cache key holds only the level id, so customerToken is used only on a miss, to
            // load the entry. Later calls with any token get the cached model. InnerEmpInfoImport
            // reads a level's TypeId through this method.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache($"LevelTypeModel-{LevelTypeId}", key => GetModel(customerToken, LevelTypeId));
        }

        public static List<T> Search<T>(string customerToken,
            Guid? LevelTypeId = null,
            Guid? TypeId = null,
            string TeacherTypeName = null,
            string LevelTypeName = null,
            int? OrderNum = null,
            decimal? ClassHourStandard = null,
            decimal? ClassCostStandard = null,
            string Creator = null,
            DateTime? AddTime = null,
            string UpdatePerson = null,
            DateTime? UpdateTime = null,
            int? DelSign = null,
            PageInfo pageInfo = null) where T : LevelTypeModel, new()
        {
            // Filters are passed by position in the order of this signature, so a new parameter
            // has to go in the same position in the ILevelType call.
            return dal.Search<T>(customerToken, LevelTypeId, TypeId, TeacherTypeName, LevelTypeName, OrderNum, ClassHourStandard, ClassCostStandard, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
    }
}
