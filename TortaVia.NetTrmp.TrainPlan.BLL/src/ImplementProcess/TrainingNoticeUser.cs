/*
 * Business-layer access to training notice user rows, keyed by NoticeUser. The customer token is
 * handed unchanged to a single shared data-access instance. Cached reads use one key per
 * NoticeUser through GetOrAddCache. That cache read falls back to GetModel, and GetModel calls
 * Search and takes the first row. Update and Delete call DeleteCache before their write, so the
 * next cached read for that id goes back to GetModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// 业务对象实体：实施过程-培训通知-名额人员
    /// </summary>
    public static class TrainingNoticeUser
    {
        #region 私有变量,属性
        /// <summary>
        /// Built once by the static initializer and shared by every method in the class.
        /// </summary>
        private static readonly ITrainingNoticeUser dal = DataAccess.CreatDalInstace<ITrainingNoticeUser>();
        #endregion
         
        #region 增删改查
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeUser model)
        {
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeUser model)
        {
            // The cache entry is dropped before the data-layer write; the write's result is
            // returned unchanged.
            DeleteCache(customerToken, model.NoticeUser);
            return dal.Update(customerToken, model);
        }
        /// <summary>
        /// 删除一条数据或多条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid NoticeUser)
        {
            // Same order as Update: the cache key for this id is removed first, then the row is
            // deleted.
            DeleteCache(customerToken, NoticeUser);
            return dal.Delete(customerToken, NoticeUser);
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeUser GetModel(string customerToken, Guid NoticeUser, Guid? TrainingNoticeId = null, string UserId = null)
        {
            // The null-conditional plus FirstOrDefault gives null both for a null list and for an
            // empty one. Otherwise the first match is returned.
            return Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeUser>(customerToken: customerToken, NoticeUser: NoticeUser, TrainingNoticeId: TrainingNoticeId, UserId: UserId)?.FirstOrDefault(); 
        }
        /// <summary>
        /// 删除缓存
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="NoticeUser"></param>
        public static void DeleteCache(string customerToken, Guid NoticeUser)
        {
            // Same key format as GetModelByCache; both must change together or removal will miss
            // the cached entry.
            string CacheKey = "TrainingNoticeUserModel-" + NoticeUser;
            NetTrmpEnvironment.InProcessCache.Remove(CacheKey);
        }

        /// <summary>
        /// 从缓存获取实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeUser GetModelByCache(string customerToken, Guid NoticeUser, Guid? TrainingNoticeId = null, string UserId = null)
        {
            string CacheKey = "TrainingNoticeUserModel-" + NoticeUser;
            // The lambda ignores its key argument. It captures all four parameters and runs
            // GetModel with them when the cache supplies no entry.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey, key => GetModel(customerToken, NoticeUser, TrainingNoticeId, UserId));
        }

        /// <summary>
        /// 搜索、可以用来总条数
        /// </summary>

        public static List<T> Search<T>(string customerToken,
                    Guid? NoticeUser = null, Guid? TrainingNoticeId = null, string UserId = null, string UserName = null, string Creator = null,
                    DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null,
                    PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeUser, new()
        {
            // Forwarded by position; UserId, UserName, Creator and UpdatePerson are all strings,
            // so their order must match the data-layer method.
            return dal.Search<T>(customerToken,
                        NoticeUser, TrainingNoticeId, UserId, UserName, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
        #endregion
       
       
    }

}
