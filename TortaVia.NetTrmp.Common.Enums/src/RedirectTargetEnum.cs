namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 资源目标定位 
    /// </summary>
    public enum RedirectTargetEnum
    {
        /// <summary>
        /// 空值
        /// </summary>
        None=0,

        /// <summary>
        /// 知识点测验
        /// </summary>
        QuestionPointTest=1,

        /// <summary>
        /// 每周一练
        /// </summary>
        WeekPractice=2,

        /// <summary>
        /// 网络考试
        /// </summary>
        NetExam=3,

        /// <summary>
        /// 课程学习
        /// </summary>
        CourseLearning=4,

        /// <summary>
        /// 知识论坛
        /// </summary>
        KnowladgeBBS=5,

        /// <summary>
        /// 我PK我
        /// </summary>
        UserPK=6,


        /// <summary>
        /// 下载题库
        /// </summary>
        QuestionBankStudy=7,
        /// <summary>
        /// 培训
        /// </summary>
        TrainClass=8,
        /// <summary>
        /// 每日答题
        /// </summary>
        DailyPractice=9,

        /// <summary>
        /// 每月一考
        /// </summary>
        MonthlyExam=10,
        /// <summary>
        /// 专题考试
        /// </summary>
        SubjectExam=11,
        /// <summary>
        /// 错题回顾
        /// </summary>
        MistakesReview=12,
        /// <summary>
        /// 评价
        /// </summary>
        Appraisal=13,
        /// <summary>
        /// 专项任务
        /// </summary>
        TrainTask =14
    }
}
