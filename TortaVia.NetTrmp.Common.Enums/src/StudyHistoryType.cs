namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 学习数据类型，最多保存三条数据
    /// </summary>
    public enum StudyHistoryType
    {
        /// <summary>
        /// 点播课程学习
        /// </summary>
        课程 = 0,

        /// <summary>
        /// 题库学习
        /// </summary>
        题库 = 1,

        /// <summary>
        /// 任务学习
        /// </summary>
        任务 = 2,

        /// <summary>
        /// 问卷调研
        /// </summary>
        问卷 = 3,

        /// <summary>
        /// 评估学习
        /// </summary>
        测评 = 4,

        /// <summary>
        /// 考试
        /// </summary>
        考试 = 5,

        /// <summary>
        /// 仿真练习
        /// </summary>
        仿真练习 = 6,

        /// <summary>
        /// 仿真考试
        /// </summary>
        仿真考试 = 7,

        /// <summary>
        /// 岗位知识
        /// </summary>
        岗位知识 = 8

    }
}
