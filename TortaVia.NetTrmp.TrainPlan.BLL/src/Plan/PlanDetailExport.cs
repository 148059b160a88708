using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Plan
{
    /// <summary>
    /// Plan detail with the extra audit, unit and result fields an export row needs.
    /// </summary>
    public class PlanDetailExport : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail
    {
        /// <summary>
        /// 审核状态
        /// </summary>
        public int AuditState
        { get; set; }
        /// <summary>
        /// 审核状态名称
        /// </summary>
        public string AuditStateString { get; set; }
        /// <summary>
        /// 申报单位
        /// </summary>
        public string ReportingUnit
        { get; set; }
        /// <summary>
        /// 主办单位
        /// </summary>
        public string HostUnit
        { get; set; }
        /// <summary>
        /// 承办单位
        /// </summary>
        public string Undertake
        { get; set; }
        /// <summary>
        /// 负责人
        /// </summary>
        public string ChargerName { get; set; }
        /// <summary>
        /// 过程管理计划结果集
        /// </summary>
        public List<PlanClear> PlanOperationResult { get; set; }
        /// <summary>
        /// 计划变更记录集
        /// </summary>
        public List<PlanModify> PlanModifyResult { get; set; }
        /// <summary>
        /// 培训师来源
        /// </summary>
        public string TeacherSource { get; set; }

        /// <summary>
        /// 登录用户单位ID
        /// </summary>
        public string CompanyID { get; set; }
    }
}
