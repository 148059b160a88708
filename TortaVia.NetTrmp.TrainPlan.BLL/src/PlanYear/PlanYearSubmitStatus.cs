using System;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    /// <summary>
    /// One row of the per-unit plan submission status table, with the unit, its audit state and its
    /// detail count.
    /// </summary>
    public class PlanYearSubmitStatus
    {
        /// <summary>
        /// 单位Id
        /// </summary>
        public string CompanyId { get; set; }
        /// <summary>
        /// 单位名称
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// 审核状态
        /// </summary>
        public int AuditState { get; set; }
        /// <summary>
        /// 审核状态字符串
        /// </summary>
        public string AuditStateString { get; set; }
        /// <summary>
        /// 计划的数量
        /// </summary>
        public int PlanYearDetailCount { get; set; }
        /// <summary>
        /// 计划Id（如果存在）
        /// </summary>
        public Guid? PlanYearId { get; set; }
    }
}
