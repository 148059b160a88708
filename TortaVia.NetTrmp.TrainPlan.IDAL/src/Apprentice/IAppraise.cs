/*
 * Declares the data-access contract for appraise records: Add, Update, Delete by AppraiseID, and a
 * generic Search.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice
{
    /// <summary>
    /// 数据访问接口:Appraise（导师带徒总评）
    /// </summary>
    public interface IAppraise
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Appraise model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Appraise model);
        bool Delete(string customerToken, Guid AppraiseID);
        /// <summary>
        /// Search can filter by ApplicationID and by both score fields, which are nullable
        /// decimals. T must derive from Appraise and have a parameterless constructor.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? AppraiseID, Guid? ApplicationID, string MasterAppraise, decimal? MasterAppraiseScore, string CompanyrAppraise, decimal? CompanyrAppraiseScore, int? AuditState, string Remark, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Appraise, new();
    }
}
