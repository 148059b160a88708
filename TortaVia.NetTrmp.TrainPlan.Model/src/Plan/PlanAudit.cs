namespace TortaVia.NetTrmp.TrainPlan.Model.Plan
{
    /// <summary>
    /// Counts of plans by audit outcome and by plan kind; every counter defaults to 0.
    /// </summary>
    public class PlanAudit
    {
        /// <summary>
        /// 通过数
        /// </summary>
        public int Agree { get; set; }
        /// <summary>
        /// 未提交
        /// </summary>
        public int None { get; set; }
        /// <summary>
        /// 退回数
        /// </summary>
        public int Veto { get; set; }
        /// <summary>
        /// 待审数
        /// </summary>
        public int ToAudit { get; set; }
        /// <summary>
        /// status
        /// </summary>
        public int Refuse { get; set; }

        /// <summary>
        /// 集团内部计划
        /// </summary>
        public int InnerCount { get; set; }
        /// <summary>
        /// 外单位派人计划
        /// </summary>
        public int OutCount { get; set; }
        /// <summary>
        /// 新转岗计划
        /// </summary>
        public int JobTransferCount { get; set; }
        /// <summary>
        /// 撤销计划
        /// </summary>
        public int Clears { get; set; }
        /// <summary>
        /// 调整计划
        /// </summary>
        public int Modifys { get; set; }
    }
}
