namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 系统代码
    /// 前两位已经赋值
    /// 则00～09为系统保留信息
    /// 10～99之间为模拟机系统数据；
    /// 100～199之间为考试系统数据；
    /// 200～299之间为网络学习数据,以此类推
    /// </summary>
    public enum SystemCode
    {
        /// <summary>
        /// 未知
        /// </summary>
        未知 = 0,

        /// <summary>
        /// Web端
        /// </summary>
        WEB端 = 1,

        /// <summary>
        /// 手机APP
        /// </summary>
        手机APP = 2,

        /// <summary>
        /// 学员站
        /// </summary>
        学员站 = 11,

        /// <summary>
        /// 教师站
        /// </summary>
        教师站 = 12,

        /// <summary>
        /// SATSS软件
        /// </summary>
        SATSS = 13,

        /// <summary>
        /// 直接作业软件
        /// </summary>
        直接作业 = 21,

        /// <summary>
        /// 直接作业软件
        /// </summary>
        直接作业Guide = 22,

        /// <summary>
        /// PISP培训软件
        /// </summary>
        PISP = 31,

        /// <summary>
        /// 自动更新工具
        /// </summary>
        自动更新工具 = 99,

        /// <summary>
        /// 隐藏进程
        /// </summary>
        RunHidden = 51,

        /// <summary>
        /// 其它第三方软件
        /// </summary>
        OtherSoftware = 98,

        /// <summary>
        /// 隐藏进程
        /// </summary>
        RunHiddenApp = 151,

        /// <summary>
        /// 第三方服务（关灯继电保护装置）
        /// </summary>
        ThirdPartyService = 9000
    }
}
