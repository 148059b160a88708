namespace TortaVia.NetTrmp.TrainPlan.Model.Enums
{
    /// <summary>
    /// 删除标识（DelSign 列）
    /// </summary>
    public enum DelSignValue
    {
        /// <summary>
        /// 正常（未删除）
        /// </summary>
        Normal = 0
    }
}
