using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Platform.TrainingProgramRelated
{
    /// <summary>
    /// 自定义配置  
    /// </summary>
    public class CustomConfigurationSetting
    {
        /// <summary>
        /// 配置节点
        /// </summary>
        public IConfigurationSection ConfigurationSection { get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CustomConfigurationSetting(IConfigurationSection configurationSection)
        {
            // All flags below are read with the default bool conversion: a missing key gives
            // false, and only "true"/"false" parse; numeric values such as 1 or -1 throw on read.
            ConfigurationSection = configurationSection;
        }

        /// <summary>
        /// 是否显示授课方式 -1 授课方式不展示 默认1显示
        /// </summary>
        public bool IsDisplayStudent => ConfigurationSection.GetValue<bool>("IsDisplayStudent");

        /// <summary>
        /// 是否显示培训经费 -1 培训经费不展示 默认1显示
        /// </summary>
        public bool IsDisplayCost => ConfigurationSection.GetValue<bool>("IsDisplayCost");

        /// <summary>
        /// 是否显示考核原则 -1 考核原则不展示 默认1显示
        /// </summary>
        public bool IsDisplayExam => ConfigurationSection.GetValue<bool>("IsDisplayExam");

        /// <summary>
        /// 是否显示编制人员 -1 编制人员不展示 默认1显示
        /// </summary>
        public bool IsDisplayPreparedBy => ConfigurationSection.GetValue<bool>("IsDisplayPreparedBy");

        /// <summary>
        /// 是否开启课时按时长扣减培训报酬 -1 不扣减 默认1扣减
        /// </summary>
        public bool IsClassRemuneration => ConfigurationSection.GetValue<bool>("IsClassRemuneration");

        /// <summary>
        /// 是否开启授课教师分配 -1 不开启 默认1不开启
        /// </summary>
        public bool IsTeacherInfo => ConfigurationSection.GetValue<bool>("IsTeacherInfo");

        /// <summary>
        /// 是否开启基础目的 -1 不开启 默认1开启
        /// </summary>
        public bool IsBasicPurposeInformation => ConfigurationSection.GetValue<bool>("IsBasicPurposeInformation");

        /// <summary>
        /// 是否开启参训单位人员类别批量设置 -1 不开启 默认1开启
        /// </summary>
        public bool IsDisplayUserTypeInfo => ConfigurationSection.GetValue<bool>("IsDisplayUserTypeInfo");

        /// <summary>
        /// 是否开启新增培训计划时参训单位人员类别批量设置 -1 不开启 默认1开启
        /// </summary>
        public bool IsImpDisplayUserTypeInfo => ConfigurationSection.GetValue<bool>("IsImpDisplayUserTypeInfo");

        /// <summary>
        /// 是否显示新增培训计划学员类型
        /// </summary>
        public bool IsImpDisplayStudent => ConfigurationSection.GetValue<bool>("IsImpDisplayStudent");

        /// <summary>
        ///是否显示新增培训计划培训总费用
        /// </summary>
        public bool IsImpDisplayCost => ConfigurationSection.GetValue<bool>("IsImpDisplayCost");

        /// <summary>
        /// 是否显示新增培训计划考核原则
        /// </summary>
        public bool IsImpDisplayExam => ConfigurationSection.GetValue<bool>("IsImpDisplayExam");

        /// <summary>
        /// 是否显示新增培训计划编制人员
        /// </summary>
        public bool IsImpDisplayPreparedBy => ConfigurationSection.GetValue<bool>("IsImpDisplayPreparedBy");

        /// <summary>
        /// 是否开启开启搜索展示课程课件上传设置
        /// </summary>
        public bool IsDisplayCoursewareUpload => ConfigurationSection.GetValue<bool>("IsDisplayCoursewareUpload");

        /// <summary>
        /// 是否开启开启新增搜索展示课程课件上传设置
        ///  </summary>
        public bool IsImpCoursewareUpload => ConfigurationSection.GetValue<bool>("IsImpCoursewareUpload");

        /// <summary>
        /// 是否开启显示课件上传
        ///  </summary>
        public bool IsShowCoursewareUpload => ConfigurationSection.GetValue<bool>("IsShowCoursewareUpload");

        /// <summary>
        /// 是否开启新增显示课件上传
        ///  </summary>
        public bool IsShowImpCoursewareUpload => ConfigurationSection.GetValue<bool>("IsShowImpCoursewareUpload");

        /// <summary>
        /// 是否显示参训人员明细 不填值时不开启 开启为1
        /// </summary>
        public bool IsShowStudentDetail => ConfigurationSection.GetValue<bool>("IsShowStudentDetail");

        /// <summary>
        /// 是否显示创建年龄  不填值时不开启 开启为1
        /// </summary>
        public bool IsShowCultureAge => ConfigurationSection.GetValue<bool>("IsShowCultureAge");

        /// <summary>
        /// 是否显示上课日期 不填值时不开启 开启为1
        /// </summary>
        public bool IsShowCourseDate => ConfigurationSection.GetValue<bool>("IsShowCourseDate");

        /// <summary>
        /// 是否新增培训计划开启课时按时长扣减培训报酬 不填值时不开启 开启为1
        /// </summary>
        public bool IsImpClassRemuneration => ConfigurationSection.GetValue<bool>("IsImpClassRemuneration");

        /// <summary>
        /// 是否开启课时范围 不填值时不开启 开启为1
        /// </summary>
        public bool IsClassHourRange => ConfigurationSection.GetValue<bool>("IsClassHourRange");

        /// <summary>
        /// 是否开启可以编辑课程经费 不填值时不开启 开启为1
        /// </summary>
        public bool CanEditCourseFee => ConfigurationSection.GetValue<bool>("CanEditCourseFee");

        /// <summary>
        /// 课程考核评分必填 不填值时不开启 开启为1
        /// </summary>
        public bool MustCourseAssessScore => ConfigurationSection.GetValue<bool>("MustCourseAssessScore");

        /// <summary>
        /// 是否开启是否是从旧平台导入数据 不填值时不开启 开启为1
        /// </summary>
        public bool IsImpInfo => ConfigurationSection.GetValue<bool>("IsImpInfo");

    }
}
