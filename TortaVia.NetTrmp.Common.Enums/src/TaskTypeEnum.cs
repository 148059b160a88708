using System.ComponentModel;

namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 任务类型（目前下面的枚举全是网络学习模块的）
    /// </summary>
    public enum TaskTypeEnum
    {
        /// <summary>
        /// 登录
        /// </summary>
        [Description("登录")]
        Login=1,
        /// <summary>
        /// 课程学习
        /// </summary>
        [Description("课程学习")]
        Courseware=2,
        /// <summary>
        /// 题库学习
        /// </summary>
        [Description("题库学习")]
        QuestionBankLearn=3,
        /// <summary>
        /// 培训班学习
        /// </summary>
        [Description("培训班学习")]
        TrainClass=4,

        /// <summary>
        /// 课程评估
        /// </summary>
        [Description("评价评估")]
        CourseEvaluate =5,

        /// <summary>
        /// 每日答题
        /// </summary>
        [Description("每日答题")]
        DailyPractice = 6,

        /// <summary>
        /// 每周一练
        /// </summary>
        [Description("每周一练")]
        AWeekPractice = 7,

        /// <summary>
        /// 每月一考
        /// </summary>
        [Description("每月一考")]
        MonthlyExam = 8,
        /// <summary>
        /// 专题考试
        /// </summary>
        [Description("专题考试")]
        SubjectExam = 9,
        /// <summary>
        /// 错题回顾
        /// </summary>
        [Description("错题回顾")]
        MistakesReview = 10,

        /// <summary>
        /// 闯关答题
        /// </summary>
        [Description("闯关答题")]
        PointTest = 11,

        /// <summary>
        /// 问卷调查
        /// </summary>
        [Description("问卷调查")]
        Appraisal = 12,

        /// <summary>
        /// 同学PK
        /// </summary>
        [Description("同学PK")]
        PK = 13,

        /// <summary>
        /// 任务学习
        /// </summary>
        [Description("专题专项")]
        TrainTask = 14,
        /// <summary>
        /// 课后考试
        /// </summary>
        [Description("课后考试")]
        CourseExam = 15,
        /// <summary>
        /// The members from here on have no summary, so the Description text is the only caption.
        /// </summary>
        [Description("学习任务结业考试")]
        TrainTaskExam=16,
         /// <summary>
         /// GeneralExam = 17 continues the plain sequence that ends at TrainClassExam = 19.
         /// </summary>
         [Description("在线考试")]
        GeneralExam=17,

         [Description("培训班练习考试")]
         TrainClassTrainExam =18,

         [Description("培训班结业考试")]
         TrainClassExam = 19,
         /// <summary>
         /// 知识论坛
         /// </summary>
         [Description("经验分享")]
         ShareInfoAudited = 13010000,

         [Description("在线问答")]
         AnswerInfoAudited = 13020000,

         [Description("专家在线")]
         ExpertInfoAudited = 13030000,
    }
}
