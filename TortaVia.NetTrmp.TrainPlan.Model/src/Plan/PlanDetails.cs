using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.Model.Plan
{
    /// <summary>
    /// 培训计划
    /// </summary>
    public class PlanDetails
    {
        /// <summary>
        /// 计划详表Id
        /// </summary>
        public Guid PlanDetailId { get; set; }

        /// <summary>
        /// 计划Id
        /// </summary>
        public Guid PlanId { get; set; }

        /// <summary>
        /// 审核状态
        /// </summary>
        public int AuditState { get; set; }

        /// <summary>
        /// 班级名称
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 单位编码
        /// </summary>
        public string CompanyID { get; set; }

        /// <summary>
        /// 计划执行起止时间
        /// </summary>
        public string PlanTime { get; set; }

        /// <summary>
        /// 开班单位Id
        /// </summary>
        public string HostUnitId { get; set; }

        /// <summary>
        /// 开班单位
        /// </summary>
        public string HostUnitName { get; set; }

        /// <summary>
        /// 计划类型
        /// </summary>
        public int PlanType { get; set; }

        /// <summary>
        /// 项目性质
        /// </summary>
        public string FormType { get; set; }

        /// <summary>
        /// 创建人ID
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// 创建人姓名
        /// </summary>
        public string CreatorName { get; set; }

        /// <summary>
        /// 计划项目负责人ID
        /// </summary>
        public string ChargerId { get; set; }

        /// <summary>
        /// 计划项目负责人
        /// </summary>
        public string ChargerName { get; set; }

        /// <summary>
        /// 师资类型
        /// </summary>
        public string TeacherSource { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int? OrderNum { get; set; } = null;

        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// proj_model
        /// </summary>
        public string proj_model { get; set; }

        /// <summary>
        /// 班级编号
        /// </summary>
        public string ClassCode { get; set; }

        /// <summary>
        /// 专业树分类
        /// </summary>
        public string ProfessionalTypes { get; set; }

        /// <summary>
        /// 转岗分类
        /// </summary>
        public string JobTransferType { get; set; }
        /// <summary>
        /// 培训类型
        /// </summary>
        public string TrainType { get; set; }

        /// <summary>
        /// 费用类型
        /// </summary>
        public string CostState { get; set; }
        /// <summary>
        /// 撤销状态
        /// </summary>
        public int ClearState { get; set; }
        /// <summary>
        /// 级别计划
        /// </summary>
        public string LevelPlan { get; set; }
        /// <summary>
        /// 单位类型
        /// </summary>
        public string CompanyType { get; set; }
        /// <summary>
        /// 参训对象
        /// </summary>
        public string Trainee { get; set; }
        /// <summary>
        /// 课时
        /// </summary>
        public decimal CountClassHour { get; set; }

        /// <summary>
        /// 计划来源原因
        /// </summary>
        public string PlanOutReason { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>
        public string BusinessType { get; set; }
        /// <summary>
        /// 培训目标事件
        /// </summary>
        public string Content { get; set;}
        /// <summary>
        /// 培训计划调整
        /// </summary>
        public List<PlanClear> PlanOperationResult { get; set; } = new List<PlanClear>();

        /// <summary>
        /// 培训计划修改
        /// </summary>
        public List<PlanModify> PlanModifyResult { get;set; } = new List<PlanModify>();

    }

    /// <summary>
    /// Adds term count, level and completion periods to a plan detail; the two period fields are
    /// plain ints, so 0 means not set.
    /// </summary>
    public class PlanDetailsDetails : PlanDetails
    {
        /// <summary>
        /// 期数
        /// </summary>
        public int CountTerm { get; set; }
        /// <summary>
        /// 培训计划的级别
        /// </summary>
        public Guid LevelPlanId { get; set; }
        /// <summary>
        /// 计划完成时间
        /// </summary>
        public int ProgramCompletionPeriod { get; set; }
        /// <summary>
        /// 实施计划完成时间
        /// </summary>
        public int ImplementCompletionPeriod { get; set; }
    }
}
