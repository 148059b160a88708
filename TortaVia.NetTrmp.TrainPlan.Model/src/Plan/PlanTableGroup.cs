using System;

namespace TortaVia.NetTrmp.TrainPlan.Model.Plan
{
    /// <summary>
    /// One grouped statistics row per company or class; the rate and percent fields are doubles and
    /// are left at 0 until a caller fills them.
    /// </summary>
    public class PlanTableGroup
    {
        /// <summary>
        /// 培训名称
        /// </summary>
        public string ClassName { get; set; }
        /// <summary>
        /// 单位类型
        /// </summary>
        public string CompanyID { get; set; }
        /// <summary>
        /// 单位名称
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// 计划项目数
        /// </summary>
        public int PlanCount { get; set; }
        /// <summary>
        /// 调整项目数
        /// </summary>
        public int PlanModifyCount { get; set; }
        /// <summary>
        /// 计划撤销项目数
        /// </summary>
        public int PlanCancelCount { get; set; }
        /// <summary>
        /// 计划期数
        /// </summary>
        public int CountTerm { get; set; }
        /// <summary>
        /// 调整期数
        /// </summary>
        public int CountTermModify { get; set; }
        /// <summary>
        /// 已经完成期数
        /// </summary>
        public int CompletePlanStages { get; set; }
        /// <summary>
        /// 计划完成率
        /// </summary>
        public double CountTermPlanStages { get; set; }
        /// <summary>
        /// 已完成进度
        /// </summary>
        public double CompletePlanPercent { get; set; }

        /// <summary>
        /// 撤销进度
        /// </summary>
        public double CancelPlanPercent { get; set; }

        /// <summary>
        /// 调整进度
        /// </summary>
        public double ModifyPlanPercent { get; set; }
        /// <summary>
        /// 主体内容-开班数
        /// </summary>
        public int MaxCountTraine { get; set; } = 0;
        /// <summary>
        /// 主体内容-所需学员数
        /// </summary>
        public int TrainUserCount { get; set; } = 0;
        /// <summary>
        /// 主体内容-计划学员数
        /// </summary>
        public int ActualUserCount { get; set; } = 0;
        /// <summary>
        /// 课时（小时）
        /// </summary>
        public decimal CountClassHour { get; set; } = 0;
        /// <summary>
        /// 培训期数 
        /// </summary>
        public decimal TrainClassCount { get; set; } = 0;
        /// <summary>
        /// 预算经费
        /// </summary>
        public decimal BudgetCost { get; set; } = 0;
        /// <summary>
        /// 实际支出
        /// </summary>
        public decimal Cost { get; set; } = 0;
        /// <summary>
        /// 未执行项目数
        /// </summary>
        public int NotPlanResolveCount { get; set; }
        /// <summary>
        /// 已执行项目数
        /// </summary>
        public int PlanResolveCount { get; set; }
        /// <summary>
        /// 已填报
        /// </summary>
        public int PlanFillinCount { get; set; }
        /// <summary>
        /// 已记录
        /// </summary>
        public int PlanRegisterCount { get; set; }
        /// <summary>
        /// new Guid() is the all-zero Guid, the same as default, so a row without a resolve record
        /// holds that value.
        /// </summary>
        public Guid PlanResolveId { get; set; } = new Guid();

        /// <summary>
        /// PlanFillin defaults to 0 when not set.
        /// </summary>
        public int PlanFillin { get; set; }
        /// <summary>
        /// 撤销状态
        /// </summary>
        public int ClearState { get; set; }
        /// <summary>
        /// 计划详表
        /// </summary>
        public Guid PlanDetailId { get; set; }
        /// <summary>
        /// 计划ID
        /// </summary>
        public Guid PlanId { get; set; }
        /// <summary>
        /// 计划执行时间
        /// </summary>
        public string PlanTime { get; set; }
        /// <summary>
        /// 调整Id
        /// </summary>
        public Guid? PlanModifyId { get; set; }
    }

    /// <summary>
    /// Holds dictionary value lists by category; each array stays null until assigned, so callers
    /// must check before enumerating.
    /// </summary>
    public class PlanYearType
    {
        /// <summary>
        /// 字典库Remark
        /// </summary>
        public string[] Remark { get; set; }
        /// <summary>
        /// 字典库TeacherSource
        /// </summary>
        public string[] TeacherSource { get; set; }
        /// <summary>
        /// 字典库CourseName
        /// </summary>
        public string[] CourseName { get; set; }
        /// <summary>
        /// 字典库CoursewareType
        /// </summary>
        public string[] CoursewareType { get; set; }
        /// <summary>
        /// 字典库FormType
        /// </summary>
        public string[] FormType { get; set; }
        /// <summary>
        /// 字典库TrainType
        /// </summary>
        public string[] TrainType { get; set; }
        /// <summary>
        /// 字典库TeachingMethods
        /// </summary>
        public string[] TeachingMethods { get; set; }
    }
}
