namespace TortaVia.NetTrmp.TrainPlan.Model.Plan
{
    /// <summary>
    /// Pairs the number of plans with the number of cancelled plans.
    /// </summary>
    public class TrainPlanInfo
    {
        /// <summary>
        /// 计划数
        /// </summary>
        public int PlanNumber { get; set; }
        /// <summary>
        /// 撤销计划
        /// </summary>
        public int PlanNumberD { get; set; }
    }
}
