using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Platform.CustomConfiguration
{
    /// <summary>
    /// 单位自定义配置.
    /// </summary>
    public class CustomConfigurationSetting
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomConfigurationSetting"/> class.
        /// </summary>
        /// <param name="configurationSection">配置节.</param>
        public CustomConfigurationSetting(IConfigurationSection configurationSection)
        {
            // Per-customer settings. Each access to BasicSettingsSetting builds a new wrapper over
            // the "BasicSettings" child section.
            ConfigurationSection = configurationSection;
        }

        /// <summary>
        /// 配置节.
        /// </summary>
        public IConfigurationSection ConfigurationSection { get; }

        /// <summary>
        /// 基础配置.
        /// </summary>
        public BasicSettingsSetting BasicSettingsSetting => new BasicSettingsSetting(ConfigurationSection.GetSection("BasicSettings"));
    }
}
