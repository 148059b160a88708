/*
 * Wraps the TrainingProgramRelated section and exposes three child sections as new wrappers on
 * each access. Its CustomConfigurationSetting is this namespace's class, read from the nested
 * "CustomConfiguration" child, not the top-level one that PlatformSetting exposes.
 */
using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Platform.TrainingProgramRelated
{
    /// <summary>
    /// 培训计划相关配置
    /// </summary>
    public class TrainingProgramRelatedSetting
    {
        /// <summary>
        /// 配置节点
        /// </summary>
        public IConfigurationSection ConfigurationSection { get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public TrainingProgramRelatedSetting(IConfigurationSection configurationSection)
        {
            // GetSection never returns null, so a missing child still gives a wrapper whose bool
            // reads are false.
            ConfigurationSection = configurationSection;
        }

       /// <summary>
        /// 提交相关配置
        /// </summary>
        public SubmitRelatedSetting SubmitRelatedSetting => new SubmitRelatedSetting(ConfigurationSection.GetSection("SubmitRelated"));

        /// <summary>
        /// 开学报
        /// </summary>
        public TrainingOpeningReportSetting TrainingOpeningReportSetting => new TrainingOpeningReportSetting(ConfigurationSection.GetSection("TrainingOpeningReport"));
        /// <summary>
        /// 自定义必填
        /// </summary>
        public CustomConfigurationSetting CustomConfigurationSetting => new CustomConfigurationSetting(ConfigurationSection.GetSection("CustomConfiguration"));
    }
}
