using System;

namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 模拟机平台类型
    /// </summary>
    public enum SimPlatformCategory
    {
        /// <summary>
        /// PSSP运行——教师平台+学员平台
        /// </summary>
        PsspRun = 11,

        /// <summary>
        /// PSSP教师平台
        /// </summary>
        PsspTeacher = 12,

        /// <summary>
        /// 功能训练
        /// </summary>
        Satss = 13,

        /// <summary>
        /// 直接作业软件
        /// </summary>
        RunWork = 21,

        /// <summary>
        /// PISP培训
        /// </summary>
        [Obsolete("请转为第三方仿真软件",true)]
        PispRun = 31,
        /// <summary>
        /// 运行隐藏进程
        /// </summary>
        RunHidden=51,

        /// <summary>
        /// 第三方仿真软件
        /// </summary>
        OtherSoftware = 98,

        /// <summary>
        /// PSSP运行——ESCT更新工具
        /// </summary>
        ESCTUpdate = 99,

        /// <summary>
        /// 运行隐藏进程
        /// </summary>
        RunHiddenApp = 151,

        /// <summary>
        /// 第三方服务（关灯继电保护装置）
        /// </summary>
        ThirdPartyService = 9000
    }
}
