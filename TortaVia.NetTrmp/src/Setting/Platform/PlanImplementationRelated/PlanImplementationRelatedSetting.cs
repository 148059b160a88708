/*
 * Wraps the PlanImplementationRelated section and gives each access a new ExamRuleRelatedSetting
 * over its "ExamRuleRelated" child. A missing child yields an empty section, so its bool values
 * read as false.
 */
using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Platform.PlanImplementationRelated
{
    /// <summary>
    /// 计划施训相关配置
    /// </summary>
    public class PlanImplementationRelatedSetting
    {
        /// <summary>
        /// 配置节点
        /// </summary>
        public IConfigurationSection ConfigurationSection { get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public PlanImplementationRelatedSetting(IConfigurationSection configurationSection)
        {
            ConfigurationSection = configurationSection;
        }
        /// <summary>
        /// 考试规则相关
        /// </summary>
        public ExamRuleRelatedSetting ExamRuleRelatedSetting => new ExamRuleRelatedSetting(ConfigurationSection.GetSection("ExamRuleRelated"));

    }
}
