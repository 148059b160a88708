namespace TortaVia.NetTrmp.TrainPlan.Model.Plan
{
    /// <summary>
    /// Per-company implementation counts; ImplementrRate is a decimal left at 0 unless set, and no
    /// division happens in this class.
    /// </summary>
    public class GetImplementations
    {
        /// <summary>
        /// 分公司ID
        /// </summary>
        public string CompanyID { get; set; }
        /// <summary>
        /// 单位名称
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// 项目总数
        /// </summary>
        public int PlanCount { get; set; }
        /// <summary>
        /// 已完成项目数
        /// </summary>
        public int PlannedCompletions { get; set; }
        /// <summary>
        /// 未完成项目数
        /// </summary>
        public int UnfinishedNumber { get; set; }
        /// <summary>
        /// 计划实施完成率
        /// </summary>
        public decimal ImplementrRate { get; set; }
        /// <summary>
        /// 已完成重点
        /// </summary>
        public int FocusNumberFinish { get; set; }
        /// <summary>
        /// 已完成非重点
        /// </summary>
        public int NOFocusNumberFinish { get; set; }
        /// <summary>
        /// 重点
        /// </summary>
        public int FocusNumber { get; set; }
        /// <summary>
        /// 非重点
        /// </summary>
        public int NoFocusNumber { get; set; }
        /// <summary>
        /// 培训计划项目数
        /// </summary>
        public int Firm { get; set; }
        /// <summary>
        /// 培训计划项目完成数
        /// </summary>
        public int FirmFinish { get; set; }
        /// <summary>
        /// 班主任培训项目数
        /// </summary>
        public int Department { get; set; }
        /// <summary>
        /// 班主任已完成项目数
        /// </summary>
        public int DepartmentFinish { get; set; }
        /// <summary>
        /// 级别[培训级别KEY]
        /// </summary>
        public string LevelPlan { get; set; }
    }
}
