/*
 * Supplies data access for per-company quotas on a training notice: an existence check, add,
 * update, delete and a paged search. Each member takes customerToken first.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问接口:TrainingNoticeQuota（通知名额分配）
    /// </summary>
    public interface ITrainingNoticeQuota
    {
        bool Exists(string customerToken, Guid NoticeQuotaId, Guid? TrainingNoticeId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeQuota model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeQuota model);
        /// <summary>
        /// Unlike Exists, Delete accepts a nullable NoticeQuotaId, so a caller can pass null for
        /// the quota id and give only TrainingNoticeId.
        /// </summary>
        bool Delete(string customerToken, Guid? NoticeQuotaId, Guid? TrainingNoticeId);
        List<T> Search<T>(string customerToken, Guid? NoticeQuotaId, Guid? TrainingNoticeId, string Company, string CompanyName, int? QuotaNum, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeQuota, new();
    }
}
