/*
 * Plain data holder for one Audit_Proc row, filled by SQLServerDAL.AuditProc.GetListByProj. Null
 * flow or step IDs arrive as Guid.Empty, and a null StepResult marks a reviewer the pending-task
 * query still counts as pending.
 */
using System;

namespace TortaVia.NetTrmp.Audit.Model
{
    /// <summary>
    /// 审核过程（表 Audit_Proc）：某步骤上一位审核人的一次审核结果
    /// </summary>
    public class AuditProc
    {
        public Guid ProcId { get; set; }
        public Guid ProjId { get; set; }
        public Guid FlowId { get; set; }
        public Guid StepId { get; set; }
        /// <summary>审核人</summary>
        public string StepEmpId { get; set; }
        /// <summary>审核结果（Constants.StepResult）</summary>
        public int? StepResult { get; set; }
        /// <summary>审核意见</summary>
        public string StepNote { get; set; }
        /// <summary>审核时间</summary>
        public DateTime? StepTime { get; set; }
    }
}
