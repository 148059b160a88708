namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 试题系统来源类型
    /// </summary>
    public enum CollectionProjType
    {

        /// <summary>
        /// 知识点测验
        /// </summary>
        TkStudy,

        /// <summary>
        /// 考试
        /// </summary>
        Exam,

        /// <summary>
        /// 点播课程
        /// </summary>
        CourseStudy,

        /// <summary>
        /// 岗位知识
        /// </summary>
        PositionStudy,

        /// <summary>
        /// 每日一练
        /// </summary>
        DailyPactice,

        /// <summary>
        /// 闯关
        /// </summary>
        PointAnswer,

        /// <summary>
        /// 题库练习
        /// </summary>
        TKPractice,

        /// <summary>
        /// 每周一炼
        /// </summary>
        WeeklyPractice,

        /// <summary>
        /// 同学之间PK
        /// </summary>
        UserPK,

        /// <summary>
        /// 章节练习
        /// </summary>
        ChapterReview,

        /// <summary>
        /// 课程后考试
        /// </summary>
        AfterExam,

        /// <summary>
        /// 班组活动结业考试
        /// </summary>
        FinalTest,

        /// <summary>
        /// 前置竞赛
        /// </summary>
        PreTK = 20
    }
}
