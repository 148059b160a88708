using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Platform.ClassHourExchange
{
    /// <summary>
    /// Wraps the class-hour exchange section. The rule section is rebuilt from "ClassHourRule" on
    /// every access.
    /// </summary>
    public class ClassHourExchangeSetting
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassHourExchangeSetting"/> class.
        /// </summary>
        /// <param name="configurationSection">配置节.</param>
        public ClassHourExchangeSetting(IConfigurationSection configurationSection)
        {
            // Keeps the section itself, so values are read live instead of being copied here.
            ConfigurationSection = configurationSection;
        }

        /// <summary>
        /// 配置节.
        /// </summary>
        public IConfigurationSection ConfigurationSection { get; }

        /// <summary>
        /// 学时兑换规则配置.
        /// </summary>
        public ClassHourRuleSetting ClassHourRuleSetting => new ClassHourRuleSetting(ConfigurationSection.GetSection("ClassHourRule"));
    }
}
