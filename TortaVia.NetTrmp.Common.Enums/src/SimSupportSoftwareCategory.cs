namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 模拟机支撑软件类型
    /// 范围 80～199
    /// </summary>
    public enum SimSupportSoftwareCategory
    {
        /// <summary>
        /// XpSp3(KB942288-v3-x86)
        /// </summary>
        XpSp3 = 80,

        /// <summary>
        /// 微软.Net4.0运行框架
        /// </summary>
        DotNet4 = 81,

        /// <summary>
        /// 直接作业软件
        /// </summary>
        WorkGuide = 22,

        /// <summary>
        /// WinInstallLX摄像头模块V3
        /// </summary>
        WinInstallV3 = 82,

        /// <summary>
        /// 微软图片处理器
        /// </summary>
        WIC = 83
    }
}
