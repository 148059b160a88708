namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth
{
    /// <summary>
    /// 月度计划评审状态（施工预审状态，1-已通过）
    /// </summary>
    public enum EnumAuditState
    {
        /// <summary>
        /// 评审通过
        /// </summary>
        评审通过 = 1
    }
}
