/*
 * Declares the data-access contract for apprentice records, with the same Add, Update,
 * Delete-by-key and Search shape as the other interfaces here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice
{
    /// <summary>
    /// 数据访问接口:Apprentice（徒弟信息）
    /// </summary>
    public interface IApprentice
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Apprentice model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Apprentice model);
        bool Delete(string customerToken, Guid AppernticeID);
        /// <summary>
        /// Search also takes ExamApplicationID and the ViewFormId, EditFormId and ExtendData
        /// fields, which IMaster.Search takes too. T must derive from the Apprentice model and have
        /// a parameterless constructor.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? AppernticeID, Guid? ApplicationID, string UserName, string Name, string CompanyID, string Sex, DateTime? BornTime, DateTime? JoinTime, string Degree, string Political, string Job, string JLV, string Post, string Remark, Guid? ExamApplicationID, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Apprentice, new();
    }
}
