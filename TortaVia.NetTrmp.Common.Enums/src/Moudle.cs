namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 模块
    /// </summary>
    public enum Moudle
    {
        /// <summary>
        /// 公共模块
        /// </summary>
        公共模块 = 0,
        /// <summary>
        /// 网络仿真
        /// </summary>
        网络仿真 = 10,
        /// <summary>
        /// 在线考试
        /// </summary>
        在线考试 = 20,
        /// <summary>
        /// 网络学习
        /// </summary>
        网络学习 = 30,
        /// <summary>
        /// 培训计划
        /// </summary>
        培训计划 = 40,
        /// <summary>
        /// 问卷调查
        /// </summary>
        问卷调查 = 50,
        /// <summary>
        /// 培训管理
        /// </summary>
        培训管理 = 60,
        /// <summary>
        /// 问题中心
        /// </summary>
        问题中心 = 70,
        /// <summary>
        /// 文章中心
        /// </summary>
        文章中心 = 80,
        /// <summary>
        /// 岗位知识
        /// </summary>
        岗位知识 = 90,
        /// <summary>
        /// 班组学习
        /// </summary>
        班组学习 = 100,
        /// <summary>
        /// 审核模块
        /// </summary>
        审核模块 = 110,
        /// <summary>
        /// 闯关学习 
        /// </summary>
        闯关学习 = 120,
        /// <summary>
        /// 知识论坛
        /// </summary>
        知识论坛 = 130
    }
}
