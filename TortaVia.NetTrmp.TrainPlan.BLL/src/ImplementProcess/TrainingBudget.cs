/*
 * Business-layer access to training budget records. Every public method forwards to one
 * data-access instance held in a static field, and the customer token is passed through unchanged.
 * Reads go through Search. GetModel narrows Search to one id and takes the first match.
 * GetModelByCache puts an in-process cache lookup in front of GetModel, keyed by the record id.
 * Exists, Add, Update and Delete return the data layer's result as is.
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
    /// 业务对象实体：实施过程-培训预算
    /// </summary>
    public static class TrainingBudget
    {
        #region 私有变量,属性
        /// <summary>
        /// Built once by the static initializer and shared by every call in this class. If creation
        /// throws, every later use of the class throws TypeInitializationException.
        /// </summary>
        private static readonly ITrainingBudget dal = DataAccess.CreatDalInstace<ITrainingBudget>();
        #endregion
        
        #region 增删改查
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken, Guid TrainingBudgetId)
        {
            return dal.Exists(customerToken, TrainingBudgetId);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingBudget model)
        {
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingBudget model)
        {
            return dal.Update(customerToken, model);
        }
        /// <summary>
        /// 删除一条数据或多条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid TrainingBudgetId)
        {
            return dal.Delete(customerToken, TrainingBudgetId);
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingBudget GetModel(string customerToken, Guid TrainingBudgetId)
        {
            // Only the id filter is set; every other Search filter stays null and no pageInfo is
            // passed. If several rows come back, the first one is returned; an empty list gives
            // null.
            List<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingBudget> list = Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingBudget>(customerToken: customerToken, TrainingBudgetId: TrainingBudgetId);
            if (list.Count > 0)
                return list[0];
            else
                return null;
        }
        /// <summary>
        /// 从缓存获取实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingBudget GetModelByCache(string customerToken, Guid TrainingBudgetId)
        {
            // The key is the prefix plus the Guid's default text form, that is, the prefix
            // followed by a 36-character hyphenated id.
            string CacheKey = "TrainingBudgetModel-" + TrainingBudgetId;
            object objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey);
            // On a miss the record is read through GetModel. A null result is not inserted, so an
            // id with no record reaches the data layer on every call.
            if (objModel == null)
            {
                objModel = GetModel(customerToken, TrainingBudgetId);
                if (objModel != null)
                    NetTrmpEnvironment.InProcessCache.Insert(CacheKey, objModel);
            }
            return objModel as TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingBudget;
        }

        /// <summary>
        /// 搜索、可以用来总条数
        /// </summary>
        public static List<T> Search<T>(string customerToken,
                    Guid? TrainingBudgetId = null, Guid? TrainingProgramId = null, Guid? CostTypeId = null, decimal? Cost = null, string Remark = null,
                    string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null,
                    PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingBudget, new()
        {
            // Arguments go by position, so this order must match the data-layer signature exactly.
            // Swapping two of the same type, such as AddTime and UpdateTime, would still compile.
            return dal.Search<T>(customerToken,
                        TrainingBudgetId, TrainingProgramId, CostTypeId, Cost, Remark, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
        #endregion        
        
    }

}
