/*
 * Data-access contract for SummaryNode rows. Beyond the usual Add, Update, Delete and Search, it
 * offers four read queries that relate nodes to a company within a module, to a user's manageable
 * nodes, and to a node's predecessors together with their level settings. Every member takes
 * customerToken first, and the DataTable results are untyped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Summary
{
    /// <summary>
    /// 数据访问接口:SummaryNode（汇总节点）
    /// </summary>
    public interface ISummaryNode
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode model);
        bool Delete(string customerToken, System.Guid SummaryNodeId);
        /// <summary>
        /// NextSummaryNodeId is a Guid? filter alongside SummaryNodeId, IsHead is an int?, and
        /// MoudleCode is an int here as in IModuleType.
        /// </summary>
        List<T> Search<T>(string customerToken, System.Guid? SummaryNodeId, string SummaryNodeName, System.Guid? NextSummaryNodeId, int? IsHead, int? MoudleCode, DateTime? AddTime, string Creator, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode, new();
        /// <summary>
        /// 模块中本单位（或其上级单位）参与汇总的节点
        /// </summary>
        T[] GetNodesByCompany<T>(string customerToken, int module_code, string company_id) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode, new();
        /// <summary>
        /// 节点单位中离当前单位最近的单位（本单位或最近的上级），没有时为 null
        /// </summary>
        string GetCurNodeNearestCompanyID(string customerToken, string sCurCompanyID, Guid gNodeID);
        /// <summary>
        /// 用户可管理的节点（模块编码除以100等于 iModuleTypeForLike）
        /// </summary>
        DataTable GetAllMySummaryNodeInfo(string customerToken, string sCurUsername, int iModuleTypeForLike);
        /// <summary>
        /// 节点的前序节点及其级别设置
        /// </summary>
        DataTable GetPrevSummaryNodeInfo(string customerToken, System.Guid summaryNodeId, System.Guid levelTypeId, int moudleCode);
    }
}
