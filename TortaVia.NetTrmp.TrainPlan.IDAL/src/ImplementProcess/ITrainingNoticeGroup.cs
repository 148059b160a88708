/*
 * Gives data access for notice groups: add, update, delete by GroupId and a paged search. Unlike
 * most of the sibling contracts here, it declares no Exists method.
 */
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问接口:TrainingNoticeGroup
    /// </summary>
    public interface ITrainingNoticeGroup
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroup model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroup model);
        bool Delete(string customerToken, Guid GroupId);
        /// <summary>
        /// GroupName and OrderNum are the group-specific filters. The rest are the creator and
        /// update columns and DelSign, followed by PageInfo.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? GroupId, string GroupName, int? OrderNum, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroup, new();
    }
}
