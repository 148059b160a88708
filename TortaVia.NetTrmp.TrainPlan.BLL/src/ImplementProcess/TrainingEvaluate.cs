/*
 * Business-layer access to training evaluation records, keyed by TrainingEvaluateId. A single
 * static data-access instance does the work for every method. The customer token is handed to it
 * on each call. GetModel runs Search with only the id set and keeps the first result.
 * GetModelByCache wraps GetModel with an in-process cache read and a fill on a non-null hit.
 * Exists, Add, Update and Delete return the data layer's answer directly.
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
    /// 业务对象实体：实施过程-培训评价
    /// </summary>
    public static class TrainingEvaluate
    {
        #region 私有变量,属性
        /// <summary>
        /// Set up by the static initializer on first use of the class. Every method here relies on
        /// it and on no other state.
        /// </summary>
        private static readonly ITrainingEvaluate dal = DataAccess.CreatDalInstace<ITrainingEvaluate>();
        #endregion
        
        #region 增删改查
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken, Guid TrainingEvaluateId)
        {
            return dal.Exists(customerToken, TrainingEvaluateId);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingEvaluate model)
        {
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingEvaluate model)
        {
            return dal.Update(customerToken, model);
        }
        /// <summary>
        /// 删除一条数据或多条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid TrainingEvaluateId)
        {
            return dal.Delete(customerToken, TrainingEvaluateId);
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingEvaluate GetModel(string customerToken, Guid TrainingEvaluateId)
        {
            // Other filters are left null, so the lookup depends on the id alone. An empty result
            // becomes null, and extra rows beyond the first are ignored.
            List<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingEvaluate> list = Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingEvaluate>(customerToken: customerToken, TrainingEvaluateId: TrainingEvaluateId);
            if (list.Count > 0)
                return list[0];
            else
                return null;
        }
        /// <summary>
        /// 从缓存获取实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingEvaluate GetModelByCache(string customerToken, Guid TrainingEvaluateId)
        {
            string CacheKey = "TrainingEvaluateModel-" + TrainingEvaluateId;
            object objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey);
            // Only a cache miss reaches the data layer; a cached object is returned without a
            // read.
            if (objModel == null)
            {
                // A record that does not exist yields null, which is not stored, so such ids keep
                // hitting the data layer.
                objModel = GetModel(customerToken, TrainingEvaluateId);
                if (objModel != null)
                    NetTrmpEnvironment.InProcessCache.Insert(CacheKey, objModel);
            }
            // A wrong-typed entry under this key would come back as null through this cast rather
            // than throw.
            return objModel as TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingEvaluate;
        }

        /// <summary>
        /// 搜索、可以用来总条数
        /// </summary>
        public static List<T> Search<T>(string customerToken,
                    Guid? TrainingEvaluateId = null, Guid? TrainingProgramId = null, string EvaluateId = null, string Remark = null, string Creator = null,
                    DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null,
                    PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingEvaluate, new()
        {
            // Positional forwarding: the order must follow the data-layer method. EvaluateId,
            // Remark and Creator are all strings, so a swap among them would still compile.
            return dal.Search<T>(customerToken,
                        TrainingEvaluateId, TrainingProgramId, EvaluateId, Remark, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
        #endregion
       
        
    }

}
