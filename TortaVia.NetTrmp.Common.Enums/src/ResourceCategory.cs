using System.ComponentModel;

namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 资源类型
    /// </summary>
    public enum ResourceCategory
    {
        /// <summary>
        /// 仿真课程
        /// </summary>
        [Description("仿真课程")]
        SimEquip = 1,

        /// <summary>
        /// 仿真考试
        /// </summary>
        [Description("仿真考试")]
        SimExam = 2,

        /// <summary>
        /// 题库
        /// </summary>
        [Description("题库")]
        QuestionBank = 4,

        /// <summary>
        /// 网络考试
        /// </summary>
        [Description("网络考试")]
        Exam = 8,

        /// <summary>
        /// 课件
        /// </summary>
        [Description("课件")]
        Courseware = 16,

        /// <summary>
        /// 课程
        /// </summary>
        [Description("课程")]
        Course = 32,

        /// <summary>
        /// 素材
        /// </summary>
        [Description("素材")]
        Material = 64,

        /// <summary>
        /// 教师
        /// </summary>
        [Description("教师")]
        Teacher = 128,

        /// <summary>
        /// 下载文档
        /// </summary>
        [Description("下载文档")]
        File = 256,

        /// <summary>
        /// 新闻栏目
        /// </summary>
        [Description("新闻栏目")]
        News = 512,

        /// <summary>
        /// 鉴定培训班
        /// </summary>
        [Description("鉴定培训班")]
        EvaluationClass = 1024,

        /// <summary>
        /// 问答
        /// </summary>
        [Description("问答中心")]
        QA = 2048,

        /// <summary>
        /// 问答人员
        /// </summary>
        [Description("问答人员")]
        QAPeople = 4096,

        /// <summary>
        /// 文章中心
        /// </summary>
        [Description("文章中心")]
        Artical = 8192,

        /// <summary>
        /// 文章人员
        /// </summary>
        [Description("文章人员")]
        ArticalPeople = 16384,

        /// <summary>
        /// 知识论坛-专家在线
        /// </summary>
        [Description("知识论坛")]
        KnowledgeBBSExpert = 32768,

        /// <summary>
        /// 知识论坛-经验分析
        /// </summary>
        [Description("经验分享")]
        KnowledgeBBSShareInfo = 65536,

        /// <summary>
        /// 知识论坛-在线问答
        /// </summary>
        [Description("知识问答")]
        KnowledgeBBSAnswer = 131072,

        /// <summary>
        /// 事物培训课程
        /// </summary>
        [Description("事物培训课程")]
        EquipmentTrainingCourse = 262144,

        /// <summary>
        /// 闯关学习
        /// </summary>
        [Description("闯关学习")]
        PointTest = 524288,

        /// <summary>
        /// 原创微课件
        /// </summary>
        [Description("微课件")]
        MicroWare=1048576,

        /// <summary>
        /// 课后习题
        /// </summary>
        [Description("课后练习题目")]
        CourseQuestion=2097152

    }
}
