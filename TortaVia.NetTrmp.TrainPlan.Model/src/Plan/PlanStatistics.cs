namespace TortaVia.NetTrmp.TrainPlan.Model.Plan
{
    /// <summary>
    /// Per-company totals for one statistics view; all counts start at 0 so a company with no
    /// matching rows reports zeros rather than nulls.
    /// </summary>
    public class PlanStatistics
    {
        /// <summary>
        /// 单位类型
        /// </summary>
        public string CompanyID { get; set; }
        /// <summary>
        /// 单位名称
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// 原计划总项目数
        /// </summary>
        public int OldPlanNumber { get; set; } = 0;
        /// <summary>
        /// 原计划总人次数
        /// </summary>
        public int OldCountTerm { get; set; } = 0;
        /// <summary>
        /// 调整计划总项目数
        /// </summary>
        public int PlanModifyCount { get; set; } = 0;
        /// <summary>
        /// 原计划撤销总项目数
        /// </summary>
        public int OldPlanNumberOut { get; set; } = 0;
        /// <summary>
        /// 原计划撤销总人次数
        /// </summary>
        public int OldCountTermOut { get; set; } = 0;
        /// <summary>
        /// 新增总项目数（非新增外培计划）
        /// </summary>
        public int PlanCancelCount { get; set; } = 0;
        /// <summary>
        /// 新增总人次数（非新增外培计划）
        /// </summary>
        public int CancelCountTerm { get; set; } = 0;
        /// <summary>
        /// 调整后总项目数
        /// </summary>
        public int AdjustingProjCount { get; set; } = 0;
        /// <summary>
        /// 调整后总人次数
        /// </summary>
        public int AdjustingTermCount { get; set; } = 0;
        /// <summary>
        /// 已安排项目数
        /// </summary>
        public int AppliedProjCount { get; set; } = 0;
        /// <summary>
        /// 已安排人次数
        /// </summary>
        public int AppliedTermCount { get; set; } = 0;
        /// <summary>
        /// 已安排外培项目数
        /// </summary>
        public int AppliedImpProjCount { get; set; } = 0;
        /// <summary>
        /// 已安排外培人次数
        /// </summary>
        public int AppliedImpTermCount { get; set; } = 0;
        /// <summary>
        /// 项目完成率（已安排/调整后）   
        /// </summary>
        public decimal ProjectCompletionRate { get; set; } = 0;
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
    }
}
