/*
 * Business-layer access to training exam result records, keyed by TrainingExamId. All calls pass
 * the customer token to one data-access instance kept in a static read-only field. Search carries
 * every filter plus optional paging. GetModel uses it for a single id. GetModelByCache serves that
 * single-id read from the in-process cache when it can, and stores it there when the record
 * exists. The write and existence calls return what the data layer returns.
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
    /// 业务对象实体：实施过程-考核结果
    /// </summary>
    public static class TrainingExam
    {
        #region 私有变量,属性
        /// <summary>
        /// Initialised once per process when the class is first used; all members share it.
        /// </summary>
        private static readonly ITrainingExam dal = DataAccess.CreatDalInstace<ITrainingExam>();
        #endregion
      
        #region 增删改查
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken, Guid TrainingExamId)
        {
            return dal.Exists(customerToken, TrainingExamId);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingExam model)
        {
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingExam model)
        {
            return dal.Update(customerToken, model);
        }
        /// <summary>
        /// 删除一条数据或多条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid TrainingExamId)
        {
            return dal.Delete(customerToken, TrainingExamId);
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingExam GetModel(string customerToken, Guid TrainingExamId)
        {
            // ExamId is a different filter from TrainingExamId; only the latter is set here. No
            // match gives null, and several matches give the first.
            List<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingExam> list = Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingExam>(customerToken: customerToken, TrainingExamId: TrainingExamId);
            if (list.Count > 0)
                return list[0];
            else
                return null;
        }
        /// <summary>
        /// 从缓存获取实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingExam GetModelByCache(string customerToken, Guid TrainingExamId)
        {
            // Key example: the prefix "TrainingExamModel-" followed by the Guid in its default
            // hyphenated form.
            string CacheKey = "TrainingExamModel-" + TrainingExamId;
            object objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey);
            // A hit skips the data layer entirely. A miss reads the record and caches it only if
            // it was found.
            if (objModel == null)
            {
                objModel = GetModel(customerToken, TrainingExamId);
                if (objModel != null)
                    NetTrmpEnvironment.InProcessCache.Insert(CacheKey, objModel);
            }
            // Null is returned when no record exists, or if the cached object is not this exam
            // type.
            return objModel as TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingExam;
        }

        /// <summary>
        /// 搜索、可以用来总条数
        /// </summary>
        public static List<T> Search<T>(string customerToken,
                    Guid? TrainingExamId = null, Guid? TrainingProgramId = null, Guid? ExamId = null, string ExamName = null, string ExamType = null,
                    DateTime? BeginTime = null, DateTime? EndTime = null, string Remark = null, string Creator = null, DateTime? AddTime = null,
                    string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null,
                    PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingExam, new()
        {
            // Filters are forwarded by position. BeginTime, EndTime, AddTime and UpdateTime are
            // all DateTime?, so their order must match the data-layer signature exactly.
            return dal.Search<T>(customerToken,
                        TrainingExamId, TrainingProgramId, ExamId, ExamName, ExamType, BeginTime, EndTime, Remark, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
        #endregion
       
       
    }

}
