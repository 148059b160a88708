using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Platform.PlanImplementationRelated
{
    /// <summary>
    /// 考试规则相关配置
    /// </summary>
    public class ExamRuleRelatedSetting
    {
        /// <summary>
        /// 配置节点
        /// </summary>
        public IConfigurationSection ConfigurationSection { get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExamRuleRelatedSetting(IConfigurationSection configurationSection)
        {
            // Flags read false when missing; numeric values such as 1 or -1 throw on conversion.
            ConfigurationSection = configurationSection;
        }

        /// <summary>
        /// 是否为必填项 1为必填 -1为非必填
        /// </summary>
        public bool IsNeedExamRelated => ConfigurationSection.GetValue<bool>("IsNeedExamRelated");

        /// <summary>
        /// 考试形式&amp;课程评估形式必填 1为必填 -1为不必填
        /// </summary>
        public bool IsExaminationContent => ConfigurationSection.GetValue<bool>("IsExaminationContent");

        /// <summary>
        /// 课程经费必填 1为必填 -1为不必填
        /// </summary>
        public bool IsProjectCost => ConfigurationSection.GetValue<bool>("IsProjectCost");

        /// <summary>
        /// 设置考核成绩有效期 默认为空 输入数值代表多少天有效
        /// </summary>
        public int AssessValidDay => ConfigurationSection.GetValue<int>("AssessValidDay");

    }
}
