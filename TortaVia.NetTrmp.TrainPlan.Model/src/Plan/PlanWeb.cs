using System;

namespace TortaVia.NetTrmp.TrainPlan.Model.Plan
{
    /// <summary>
    /// Container only; CancelMode is nested inside it, so callers name it PlanWeb.CancelMode.
    /// </summary>
    public class PlanWeb
    {
        /// <summary>
        /// 撤销记录
        /// </summary>
        public class CancelMode
        {
            /// <summary>
            /// 计划ID
            /// </summary>
            public Guid PlanDetailId { get; set; }
            /// <summary>
            /// 计划表ID
            /// </summary>
            public Guid PlanId { get; set; }
            /// <summary>
            /// 培训项目ID
            /// </summary>
            public Guid? PlanClearId { get; set; }
            /// <summary>
            /// 培训项目名称
            /// </summary>
            public string ClassName { get; set; }
            /// <summary>
            /// 培训项目编号
            /// </summary>
            public string ClassCode { get; set; }
            /// <summary>
            /// 主办/承办单位
            /// </summary>
            public string HostUnitName { get; set; }
            /// <summary>
            /// 计划执行起止时间   
            /// </summary>
            public string PlanTime { get; set; }
            /// <summary>
            /// 计划类型:1-公司计划，2-生产经营管理方需求计划，3-安全及专业技术人员复评计划，4-新增安科、应急培训计划，5-新增五类人员取证培训计划，6-新增三类人员继续教育培训计划，7-新增其他计划
            /// </summary>
            public int PlanType { get; set; }
            /// <summary>
            /// 审核状态：1-待申报，2-保存，3-待审核,5-通过,4-撤回
            /// </summary>
            public int? AuditState { get; set; }
            /// <summary>
            /// 审核状态
            /// </summary>
            public string AuditStateString { get; set; }
            /// <summary>
            /// 申报单位
            /// </summary>
            public string ReportingUnit { get; set; }
            /// <summary>
            /// 开班单位ID
            /// </summary>
            public string HostUnit { get; set; }
            /// <summary>
            /// 计划项目负责人
            /// </summary>
            public string ChargerId { get; set; }
            /// <summary>
            /// 状态
            /// </summary>
            public int State { get; set; }


            /// <summary>
            /// 调整Id
            /// </summary>
            public Guid PlanModifyId { get; set; }
            /// <summary>
            /// 审核状态
            /// </summary>
            public int PlanAuditState { get; set; }
            /// <summary>
            /// 新增Ｉｄ
            /// </summary>
            public Guid SrcId { get; set; }
            /// <summary>
            /// ResolveCount is a plain int, so it reads 0 when not set.
            /// </summary>
            public int ResolveCount { get; set; }
            /// <summary>
            /// 是否撤销
            /// </summary>
            public int ClearsDelSign { get; set; }
            /// <summary>
            /// 添加时间
            /// </summary>
            public DateTime? AddTime { get; set; }

            /// <summary>
            /// 撤销状态
            /// </summary>
            public bool ClearState { get; set; }
        }
    }
}
