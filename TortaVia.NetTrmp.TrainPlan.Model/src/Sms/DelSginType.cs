namespace TortaVia.NetTrmp.TrainPlan.Model.Sms
{
    /// <summary>
    /// 删除标识(SmsSendRecord.DeleteSign: 0 默认，1 被删除)
    /// </summary>
    public enum DelSginType
    {
        /// <summary>
        /// 未删除
        /// </summary>
        NoDel = 0,
        /// <summary>
        /// 已删除
        /// </summary>
        Del = 1
    }
}
