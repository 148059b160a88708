namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 平台数据类型（值为模块编号，用作消息的路由键）
    /// </summary>
    public enum NetTrmpDataTypeEnum
    {
        /// <summary>
        /// 培训实施（年度培训计划执行情况模块 602600）
        /// </summary>
        TrainImp = 602600,
    }
}
