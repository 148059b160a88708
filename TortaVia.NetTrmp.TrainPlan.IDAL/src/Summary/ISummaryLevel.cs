/*
 * Data-access contract for SummaryLevel rows, each pairing a summary node with a level type and an
 * audit type. Several members locate a row by that node-and-level pair rather than its own id:
 * GetId turns the pair into the row's Guid, Exists tests it, and GetManagers reads a DataTable for
 * it. Delete and UpdateAuditTypeOfSummaryLevel need the row id itself, which GetId can supply.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Summary
{
    /// <summary>
    /// 数据访问接口:SummaryLevel
    /// </summary>
    public interface ISummaryLevel
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel model);
        List<T> Search<T>(string customerToken, Guid? SummaryLevelId, Guid? SummaryNodeId, Guid? LevelTypeId, string Remark, Guid? AuditTypeId, DateTime? AddTime, string Creator, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel, new();
        bool Delete(string customerToken,Guid summary_level_id);
        Guid GetId(string customerToken, Guid g_node_id, Guid g_level_id);
        DataTable GetManagers(string customerToken, Guid g_node_id, Guid g_level_id);
        bool Exists(string customerToken, Guid summary_node_id, Guid level_id);
        /// <summary>
        /// Returns one DataTable covering a whole node, whereas GetManagers covers a single
        /// node-and-level pair.
        /// </summary>
        DataTable GetLevelAuditInfoOfSummaryNode(string customerToken, Guid summary_node_id);
        bool UpdateAuditTypeOfSummaryLevel(string customerToken, Guid g_summary_level_id, Guid g_audit_type_id);
    }
}
