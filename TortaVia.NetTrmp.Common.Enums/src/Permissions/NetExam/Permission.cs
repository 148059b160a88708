namespace TortaVia.NetTrmp.Common.Enums.Permissions.NetExam
{
    /// <summary>
    /// 在线考试权限分配
    /// 范围 20000 ～ 29999
    /// </summary>
    public enum Permission
    {
        /// <summary>
        /// 题型管理
        /// </summary>
        QuestionTypeManage = 20,

        /// <summary>
        /// 题库制作
        /// </summary>
        QuestionBankCreate = 15,

        /// <summary>
        /// 题库管理
        /// </summary>
        QuestionBankManage = 16,

        /// <summary>
        /// 题库审核
        /// </summary>
        TKQuestionAudit = 20101,

        /// <summary>
        /// 考试分类管理
        /// </summary>
        ExamCategoryManage = 17,

        /// <summary>
        /// 考试制作
        /// </summary>
        ExamCreate = 18,

        /// <summary>
        /// 考试管理
        /// </summary>
        ExamManage = 19,

        /// <summary>
        /// 考试文档管理
        /// </summary>
        ExamFileManage = 20029,

        /// <summary>
        /// 岗位系统题目
        /// </summary>
        PositionResourceSystemQuestion = 20030,

        /// <summary>
        /// 岗位公共库题目
        /// </summary>
        PositionResourceCommonLibQuestion = 20031,

        /// <summary>
        /// 岗位系统习题
        /// </summary>
        PositionResourceSystemExercise = 20032,

        /// <summary>
        /// 岗位系统试卷
        /// </summary>
        PositionResourceSystemExam = 20033,

        /// <summary>
        /// 考试查询统计
        /// </summary>
        SearchStatistics = 28,

        /// <summary>
        /// 每日答题
        /// </summary>
        DailyPactice = 20034,

        /// <summary>
        /// 每周一练
        /// </summary>
        WeeklyPractice = 20035,

        /// <summary>
        /// 闯关答题
        /// </summary>
        PointAnswer = 20036,

        /// <summary>
        /// 同学PK
        /// </summary>
        UserPK = 20037,

        /// <summary>
        /// 每月一考
        /// </summary>
        MonthlyExam = 20038,

        /// <summary>
        /// 专题考试
        /// </summary>
        SpecialExam = 20039
    }
}
