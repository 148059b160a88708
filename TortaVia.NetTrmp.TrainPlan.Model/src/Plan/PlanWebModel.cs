using System;

namespace TortaVia.NetTrmp.TrainPlan.Model.Plan
{
    /// <summary>
    /// 培训项目通用查询类
    /// </summary>
    public class Query
    {
        /// <summary>
        /// 培训项目名称  
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        ///计划详表ID
        /// </summary>
        public Guid PlanDetailId { get; set; }
        /// <summary>
        ///计划ID
        /// </summary>
        public Guid PlanId { get; set; }
        /// <summary>
        /// 培训单位ID
        /// </summary>
        public string CompanyID { get; set; }

        /// <summary>
        /// 计划数
        /// </summary>
        public int CountTrainee { get; set; }
        /// <summary>
        /// 期数  
        /// </summary>
        public int CountTerm { get; set; }

        /// <summary>
        /// 课时内容
        /// </summary>
        public decimal CountClassHour { get; set; }

        /// <summary>
        /// 计划投资数
        /// </summary>
        public decimal BudgetCost { get; set; }

        /// <summary>
        /// 撤销表Id
        /// </summary>
        public Guid? PlanClearId { get; set; }

        /// <summary>
        /// 是否撤销
        /// </summary>
        public int DelSign { get; set; }

        /// <summary>
        /// 撤销状态
        /// </summary>
        public int ClearState { get; set; }


        /// <summary>
        /// 调整表Id
        /// </summary>
        public Guid PlanResolveId { get; set; }
        /// <summary>
        /// 是否被调整
        /// </summary>
        public int ModifyDelSign { get; set; }
        /// <summary>
        /// 调整状态
        /// </summary>
        public int ModifyState { get; set; }
        /// <summary>
        /// 调整编号
        /// </summary>
        public Guid? PlanModifyId { get; set; }
        /// <summary>
        /// 师资类型
        /// </summary>
        public string TeacherSource { get; set; }
        /// <summary>
        /// 计划执行时间
        /// </summary>
        public string PlanTime { get; set; }

        /// <summary>
        /// 新增Id
        /// </summary>
        public Guid? SrcId { get; set; }

        /// <summary>
        /// PlanType is not nullable, so an unset type reads as 0.
        /// </summary>
        public int PlanType { get; set; }
    }

    /// <summary>
    /// Extends the common query with project and trainee totals and focus/non-focus counts; all
    /// base fields are inherited unchanged.
    /// </summary>
    public class Querys : Query
    {
        /// <summary>
        /// 总项目数
        /// </summary>
        public int Firm { get; set; }

        /// <summary>
        /// 总学员数
        /// </summary>
        public int Department { get; set; }

        /// <summary>
        /// FocusNumber and NoFocusNumber default to 0 when not filled.
        /// </summary>
        public int FocusNumber { get; set; }

        public int NoFocusNumber { get; set; }

        /// <summary>
        /// 项目性质KEY[Plat_ProjectInfo]
        /// </summary>
        public string FormType { get; set; }
        /// <summary>
        /// 级别
        /// </summary>
        public string LevelPlan { get; set; }
    }

}
