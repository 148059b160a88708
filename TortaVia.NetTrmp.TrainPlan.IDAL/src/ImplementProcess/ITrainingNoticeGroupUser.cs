/*
 * Handles data access for users placed in notice groups: add, update, delete by GroupUserId and a
 * paged search, with no Exists method. Every member takes customerToken first.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问接口:TrainingNoticeGroupUser（通知分组人员）
    /// </summary>
    public interface ITrainingNoticeGroupUser
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroupUser model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroupUser model);
        bool Delete(string customerToken, Guid GroupUserId);
        /// <summary>
        /// GroupId matches the key that ITrainingNoticeGroup uses. UserId is a string here, not a
        /// Guid.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? GroupUserId, Guid? GroupId, string UserId, string UserName, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroupUser, new();
    }
}
