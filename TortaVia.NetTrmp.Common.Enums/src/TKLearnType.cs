namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// The values jump from 13 to 20 for PreTk, matching PreTK = 20 in CollectionProjType. InValid
    /// = -1 marks no type.
    /// </summary>
    public enum TKLearnType
    {
        /// <summary>
        /// 无效类型
        /// </summary>
        InValid = -1,
        /// <summary>
        /// 每日答题
        /// </summary>
        EveryDay = 1,
        /// <summary>
        /// 专题考试
        /// </summary>
        SpecialExam = 2,
        /// <summary>
        /// 闯关答题
        /// </summary>
        RushPoint = 3,
        /// <summary>
        /// 月考
        /// </summary>
        MonthExam = 4,
        /// <summary>
        /// 题库学习
        /// </summary>
        QuestionBankLearn = 5,
        /// <summary>
        /// 每周一练
        /// </summary>
        WeeklyPratice = 6,
        /// <summary>
        /// PK
        /// </summary>
        PK = 7,
        /// <summary>
        /// 章节考试
        /// </summary>
        ChapterExam = 8,
        /// <summary>
        /// 课程考试
        /// </summary>
        CourseExam = 9,
        /// <summary>
        /// 任务考试
        /// </summary>
        TrainTaskExam = 10,

        /// <summary>
        /// 考试
        /// </summary>
        RequireSettingTmTest = 11,
        /// <summary>
        /// 错题学习
        /// </summary>
        WrongQuestionLearning=12,

        /// <summary>
        /// 一般的考试
        /// </summary>
        NormalExam = 13,
        /// <summary>
        /// 前置竞赛
        /// </summary>
        PreTk = 20
    }
}
