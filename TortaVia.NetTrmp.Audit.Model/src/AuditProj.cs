/*
 * Plain data holder for one Audit_Proj row, filled by SQLServerDAL.AuditProj.GetModel. Null type,
 * flow and step IDs become Guid.Empty, and a null audit_state becomes 0, which reads as NoSubmit.
 */
using System;

namespace TortaVia.NetTrmp.Audit.Model
{
    /// <summary>
    /// 审核项目（表 Audit_Proj）：一个业务对象的一次审核，FlowId/StepId 为当前所在的流程与步骤
    /// </summary>
    public class AuditProj
    {
        public Guid ProjId { get; set; }
        public string ProjName { get; set; }
        /// <summary>审核类型</summary>
        public Guid TypeId { get; set; }
        public Guid FlowId { get; set; }
        public Guid StepId { get; set; }
        public string CompanyId { get; set; }
        /// <summary>提交人</summary>
        public string AddEmpId { get; set; }
        /// <summary>提交时间</summary>
        public DateTime? AddDate { get; set; }
        /// <summary>审核状态（Constants.StepResult）</summary>
        public int AuditState { get; set; }
    }
}
