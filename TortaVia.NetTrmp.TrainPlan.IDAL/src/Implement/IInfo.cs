/*
 * Declares add, update, delete by ImpId and a filtered typed search for implement Info records. It
 * adds two queries: a DataTable of ImpIds for a list of plan detail ids, and a delete keyed by
 * three nullable values. Each call takes the customerToken string first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using InfoModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.Info;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Implement
{
    /// <summary>
    /// 数据访问接口:实施方案 Info
    /// </summary>
    public interface IInfo
    {
        bool Add(string customerToken, InfoModel model);
        bool Update(string customerToken, InfoModel model);
        bool Delete(string customerToken, Guid ImpId);
        /// <summary>
        /// PMID and SatifyTableId are Guid? filters alongside ImpId, and AssessSwitch and
        /// AuditState are int?.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ImpId, Guid? PMID, string AccountNumber, Guid? SatifyTableId, int? AssessSwitch, int? AuditState, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : InfoModel, new();
        /// <summary>已审批（未删除）实施的 ImpId 列（按计划明细ID）</summary>
        DataTable GetAgreeImpIds(string customerToken, List<Guid> planMonthDetailIds);
        /// <summary>删除实施信息（1.0历史数据）</summary>
        bool DeleteInfoData(string customerToken, Guid? ResolveDetailId, Guid? PlanDetailId, int? AuditState);
    }
}
