/*
 * Business-layer access to training notice quota rows. These rows are addressed by NoticeQuotaId
 * and can also be narrowed or grouped by TrainingNoticeId. Reads go through Search, GetModel and a
 * cached GetModelByCache keyed by NoticeQuotaId. Update and Delete also remove the matching cache
 * entries after writing. Delete can target every quota of one notice: it finds the affected rows
 * first, then deletes them, then clears the cache key of each. The customer token is passed
 * unchanged to a single shared data-access instance.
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
    /// 业务对象实体：实施过程-培训通知-名额数量
    /// </summary>
    public static class TrainingNoticeQuota
    {
        #region 私有变量,属性
        /// <summary>
        /// Created once by the static initializer and used by every method here.
        /// </summary>
        private static readonly ITrainingNoticeQuota dal = DataAccess.CreatDalInstace<ITrainingNoticeQuota>();
        #endregion
       
        #region 增删改查
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken, Guid NoticeQuotaId, Guid? TrainingNoticeId = null)
        {
            // TrainingNoticeId is optional; when given, it is passed on as a second key beside the
            // quota id.
            return dal.Exists(customerToken, NoticeQuotaId, TrainingNoticeId);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeQuota model)
        {
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeQuota model)
        {
            // The write happens first; the cache entry for this quota id is then removed whatever
            // the write returned. The next GetModelByCache therefore reads from the data layer.
            bool updated = dal.Update(customerToken, model);
            NetTrmpEnvironment.InProcessCache.Remove("TrainingNoticeQuotaModel-" + model.NoticeQuotaId);
            return updated;
        }
        /// <summary>
        /// 删除一条数据或多条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid? NoticeQuotaId = null, Guid? TrainingNoticeId = null)
        {
            // With neither key set, nothing is searched or deleted, and false is returned.
            if (NoticeQuotaId == null && TrainingNoticeId == null) return false;
            // When only TrainingNoticeId is given, every quota row of that notice is targeted.
            // That is how one call removes several records. The rows are read first so that the
            // cache entry of each one can be removed after the delete.
            var quotas = Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeQuota>(customerToken, NoticeQuotaId: NoticeQuotaId, TrainingNoticeId: TrainingNoticeId);
            // The result of this call is what Delete returns. The cache removal below runs either
            // way, using the rows found before the delete.
            bool deleted = dal.Delete(customerToken, NoticeQuotaId, TrainingNoticeId);
            // Example: a notice with three quota rows gives three cache removals, one per
            // NoticeQuotaId. An empty search gives none.
            foreach (var quota in quotas)
                NetTrmpEnvironment.InProcessCache.Remove("TrainingNoticeQuotaModel-" + quota.NoticeQuotaId);
            return deleted;
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeQuota GetModel(string customerToken, Guid NoticeQuotaId, Guid? TrainingNoticeId = null)
        {
            // Both the quota id and the optional notice id go to Search as filters. The first
            // matching row is returned, or null when none match.
            List<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeQuota> list = Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeQuota>(customerToken: customerToken, NoticeQuotaId: NoticeQuotaId, TrainingNoticeId: TrainingNoticeId);
            if (list.Count > 0)
                return list[0];
            else
                return null;
        }
        /// <summary>
        /// 从缓存获取实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeQuota GetModelByCache(string customerToken, Guid NoticeQuotaId, Guid? TrainingNoticeId = null)
        {
            // The key uses NoticeQuotaId only. This is the same key that Update and Delete remove.
            string CacheKey = "TrainingNoticeQuotaModel-" + NoticeQuotaId;
            object objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey);
            if (objModel == null)
            {
                // Only a found record is inserted; a null result leaves the cache untouched.
                objModel = GetModel(customerToken, NoticeQuotaId, TrainingNoticeId);
                if (objModel != null)
                    NetTrmpEnvironment.InProcessCache.Insert(CacheKey, objModel);
            }
            return objModel as TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeQuota;
        }

        /// <summary>
        /// 搜索、可以用来总条数
        /// </summary>
        public static List<T> Search<T>(string customerToken,
                    Guid? NoticeQuotaId = null, Guid? TrainingNoticeId = null, string Company = null, string CompanyName = null,
                    int? QuotaNum = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null,
                    int? DelSign = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeQuota, new()
        {
            // Forwarded by position; Company and CompanyName are both strings, so their order must
            // match the data-layer signature.
            return dal.Search<T>(customerToken,
                        NoticeQuotaId, TrainingNoticeId, Company, CompanyName, QuotaNum, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
        #endregion
        
    }

}
