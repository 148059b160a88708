namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 题目的直接来源类型
    /// </summary>
    public enum CollectionTmSourceType
    {
        /// <summary>
        /// 默认题库
        /// </summary>
        DefaultTk = 0,

        /// <summary>
        /// 广东项目的题库
        /// </summary>
        GdTk = 1,

        /// <summary>
        /// 课件中题库
        /// </summary>
        CourseWareTk = 2
    }

}
