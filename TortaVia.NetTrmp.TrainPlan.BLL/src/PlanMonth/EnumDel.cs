namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth
{
    /// <summary>
    /// 删除标识（DelSign 列）
    /// </summary>
    public enum EnumDel
    {
        /// <summary>
        /// 正常（未删除）
        /// </summary>
        正常 = 0
    }
}
