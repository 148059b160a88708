namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// The member names are the captions. Numbers are not in declaration order, so code that stores
    /// or compares values must use the numbers and not the position.
    /// </summary>
    public enum ClassCourseType
    {
        /// <summary>
        /// 课程
        /// </summary>
        网络课程 = 2,
        /// <summary>
        /// 课程
        /// </summary>
        课程 =0,
        /// <summary>
        /// 仿真课程
        /// </summary>
        仿真课程 = 3,
        /// <summary>
        /// 仿真
        /// </summary>
        仿真= 1,
        /// <summary>
        /// 网络考试
        /// </summary>
        网络考试 = 4,
        /// <summary>
        /// 仿真考试
        /// </summary>
        仿真考试 = 5

    }
}
