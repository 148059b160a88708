namespace TortaVia.NetTrmp.Common.Enums.Moudles
{
    /// <summary>
    /// 网络学习这一块的模块枚举
    /// </summary>
    public enum NetLearningMoudles
    {
        /// <summary>
        /// 网络课程
        /// </summary>
        Course = 300101,

        /// <summary>
        /// 培训班
        /// </summary>
        TrainClass=300102,

        /// <summary>
        /// PC任务
        /// </summary>
        TrainTask=300103,
    }


}
