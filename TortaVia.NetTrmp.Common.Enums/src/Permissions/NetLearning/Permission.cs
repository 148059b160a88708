namespace TortaVia.NetTrmp.Common.Enums.Permissions.NetLearning
{
    /// <summary>
    /// 网络学习权限分配
    /// </summary>
    public enum Permission
    {
        /// <summary>
        /// 课件制作
        /// </summary>
        CoursewareCreate = 2,

        /// <summary>
        /// 课件管理
        /// </summary>
        CoursewareManage = 3,

        /// <summary>
        /// 课程制作
        /// </summary>
        CourseCreate = 5,

        /// <summary>
        /// 课程管理
        /// </summary>
        CourseManage = 6,

        /// <summary>
        /// 班级制作
        /// </summary>
        ClassCreate = 7,

        /// <summary>
        /// 班级管理
        /// </summary>
        ClassManage = 8,

        /// <summary>
        /// 班级文档管理
        /// </summary>
        ClassFileManage = 30001,

        /// <summary>
        /// 学习任务发布
        /// </summary>
        StudyTaskManage = 126,

        /// <summary>
        /// 课程查询统计
        /// </summary>
        SearchStatistics = 27,

        /// <summary>
        /// 岗位系统课件
        /// </summary>
        PositionResourceSystemCourseware = 30002,

        /// <summary>
        /// 岗位公共库课件
        /// </summary>
        PositionResourceCommonLibCourseware = 30003,

        /// <summary>
        /// 学习计划设置
        /// </summary>
        NoteManage = 58,

        /// <summary>
        /// This member has no summary. Value 300 lies outside the 30001–30030 codes used by the
        /// other newer members.
        /// </summary>
        PreCompetition = 300,

        /// <summary>
        /// 课程专项监控
        /// </summary>
        SpecialMonitoring = 30010,
        /// <summary>
        /// 培训班监控
        /// </summary>
        TrainingMonitoring = 30020,
        /// <summary>
        /// 班级学习任务监控
        /// </summary>
        MonitoringManagement = 30030,

    }
}
