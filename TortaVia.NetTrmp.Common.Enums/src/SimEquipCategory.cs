namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 模拟机类型
    /// </summary>
    public enum SimEquipCategory
    {
        /// <summary>
        /// PSSP运行
        /// </summary>
        PsspRun = 11,

        /// <summary>
        /// 直接作业
        /// </summary>
        RunWork = 21
    }
}
