namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 题目来源
    /// </summary>
    public enum TmSourceEnum
    {
        /// <summary>
        /// 题库
        /// </summary>
        TkTm=0,
        /// <summary>
        /// 考试
        /// </summary>
        ExamTm=1,
        /// <summary>
        /// 课程
        /// </summary>
        WareTm=2
    }
}
