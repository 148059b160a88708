namespace TortaVia.NetTrmp.TrainPlan.Model.Enums
{
    /// <summary>
    /// 审核状态（AuditState 列：1 为已通过）
    /// </summary>
    public enum AuditState
    {
        /// <summary>
        /// 审核已通过
        /// </summary>
        AuditStateAlready = 1
    }
}
