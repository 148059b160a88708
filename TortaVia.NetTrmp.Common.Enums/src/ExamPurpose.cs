namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 考试用途类型
    /// </summary>
    public enum ExamPurpose
    {
        /// <summary>
        /// 基础
        /// </summary>
        ExamGeneral = 0,

        /// <summary>
        /// 教程
        /// </summary>
        ExamCourse = 1,

        /// <summary>
        /// 自测
        /// </summary>
        ExamSelfTest = 2,

        /// <summary>
        /// 练习作业
        /// </summary>
        ExamClassWork = 3,

        /// <summary>
        /// 练习结果
        /// </summary>
        ExamClassResult = 4,

        /// <summary>
        /// 完成任务结果
        /// </summary>
        ExamTaskResult = 5,

        /// <summary>
        /// This member has no summary. It takes 6, between ExamTaskResult and PatrolQuestioned.
        /// </summary>
        WeekPractice=6,

        /// <summary>
        /// 巡检对标考核静态出题
        /// </summary>
        PatrolQuestioned=7,

        /// <summary>
        /// 月度考试类型
        /// </summary>
        MonthlyExam = 8,

        /// <summary>
        /// 专题专项考试类型
        /// </summary>
        SpecialExam=9,

        /// <summary>
        /// 岗位知识月度考试类型
        /// </summary>
        PositionMonthlyExam = 10,

        /// <summary>
        /// 岗位知识专题专项考试类型
        /// </summary>
        PositionSpecialExam = 11,
        /// <summary>
        /// 对标达岗设置考试类型
        /// </summary>
        RequireSettingExam = 12,
        /// <summary>
        /// 对标达岗测试考试考试类型
        /// </summary>
        RequireTestExam = 13,
        /// <summary>
        /// 对标达岗岗位知识考试类型
        /// </summary>
        RequirePositionExam = 14
    }
}
