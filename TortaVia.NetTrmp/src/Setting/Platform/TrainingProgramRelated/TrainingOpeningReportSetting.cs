using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Platform.TrainingProgramRelated
{
    /// <summary>
    /// 开学报
    /// </summary>
    public class TrainingOpeningReportSetting
    {
        /// <summary>
        /// 配置节点
        /// </summary>
        public IConfigurationSection ConfigurationSection { get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public TrainingOpeningReportSetting(IConfigurationSection configurationSection)
        {
            // Missing keys read false, so both checks are off unless set to true.
            ConfigurationSection = configurationSection;
        }

        /// <summary>
        /// 是否开始验证 -1不开启 默认1开启
        /// </summary>
        public bool IsStart => ConfigurationSection.GetValue<bool>("IsStart");
        /// <summary>
        /// （开班前落实情况）是否必填考评员 -1不开启 默认1开启
        /// </summary>
        public bool IsImpEvaluator => ConfigurationSection.GetValue<bool>("IsImpEvaluator");
    }
}
