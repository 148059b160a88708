/*
 * Business-layer access to training preparer records, keyed by PreparedById and optionally
 * narrowed by TrainingProgramId. All methods send the customer token to a single shared
 * data-access instance. GetModel takes the first Search row for the given keys. GetModelByCache
 * stores that row in the in-process cache under the preparer id. Update and Delete write to the
 * data layer first, then remove that same cache key, so the next cached read reloads from the data
 * layer.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.Cache;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess
{
    /// <summary>
    /// 业务对象实体：实施过程-制定人
    /// </summary>
    public static class TrainingPreparedBy
    {
        #region 私有变量,属性
        /// <summary>
        /// Created once on first use of the class and shared by all methods.
        /// </summary>
        private static readonly ITrainingPreparedBy dal = DataAccess.CreatDalInstace<ITrainingPreparedBy>();
        #endregion
       
        #region 增删改查
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken, Guid PreparedById, Guid? TrainingProgramId = null)
        {
            // When given, TrainingProgramId is passed on beside the preparer id.
            return dal.Exists(customerToken, PreparedById, TrainingProgramId);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingPreparedBy model)
        {
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingPreparedBy model)
        {
            // The write goes straight to the data layer. The cache entry under this id is
            // removed after the write.
            bool result = dal.Update(customerToken, model);
            NetTrmpEnvironment.InProcessCache.Remove("TrainingPreparedByModel-" + model.PreparedById);
            return result;
        }
        /// <summary>
        /// 删除一条数据或多条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid PreparedById, Guid? TrainingProgramId = null)
        {
            // The optional program id goes to the data layer. The cache removal below uses only
            // PreparedById and runs whatever the delete returned.
            bool result = dal.Delete(customerToken, PreparedById,TrainingProgramId);
            NetTrmpEnvironment.InProcessCache.Remove("TrainingPreparedByModel-" + PreparedById);
            return result;
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingPreparedBy GetModel(string customerToken, Guid PreparedById, Guid? TrainingProgramId = null)
        {
            // The preparer id, plus the program id when given, are the only filters. Null is
            // returned when nothing matches; the first row is used when several do.
            List<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingPreparedBy> list = Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingPreparedBy>(customerToken: customerToken, PreparedById: PreparedById, TrainingProgramId: TrainingProgramId);
            if (list.Count > 0)
                return list[0];
            else
                return null;
        }
        /// <summary>
        /// 从缓存获取实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingPreparedBy GetModelByCache(string customerToken, Guid PreparedById, Guid? TrainingProgramId = null)
        {
            // Keyed by PreparedById alone; this is the key that Update and Delete remove.
            string CacheKey = "TrainingPreparedByModel-" + PreparedById;
            object objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey);
            if (objModel == null)
            {
                // TrainingProgramId affects only this uncached read, not the key. A null result is
                // not inserted, so a missing record is read again on each call.
                objModel = GetModel(customerToken, PreparedById, TrainingProgramId);
                if (objModel != null)
                    NetTrmpEnvironment.InProcessCache.Insert(CacheKey, objModel);
            }
            return objModel as TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingPreparedBy;
        }

        /// <summary>
        /// 搜索、可以用来总条数
        /// </summary>
        public static List<T> Search<T>(string customerToken,
                    Guid? PreparedById = null, Guid? TrainingProgramId = null, int? IsComplete = null, string Creator = null,
                    DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null,
                    Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, 
                    PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingPreparedBy, new()
        {
            // Forwarded by position; ViewFormId and EditFormId are both Guid?, so their order must
            // match the data-layer signature or the filters would silently trade places.
            return dal.Search<T>(customerToken,
                        PreparedById, TrainingProgramId, IsComplete, Creator, AddTime, UpdatePerson, UpdateTime, DelSign,
                        ViewFormId, EditFormId, ExtendData,pageInfo);
        }
        #endregion       

    }

}
