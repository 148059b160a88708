/*
 * Offers data access for users attached to a training notice: add, update, delete and a paged
 * search, with no Exists method. Every member takes customerToken first.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问接口:TrainingNoticeUser（通知人员）
    /// </summary>
    public interface ITrainingNoticeUser
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeUser model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeUser model);
        /// <summary>
        /// The key parameter is named NoticeUser and is a Guid. Search uses the same name for its
        /// nullable key filter.
        /// </summary>
        bool Delete(string customerToken, Guid NoticeUser);
        List<T> Search<T>(string customerToken, Guid? NoticeUser, Guid? TrainingNoticeId, string UserId, string UserName, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeUser, new();
    }
}
