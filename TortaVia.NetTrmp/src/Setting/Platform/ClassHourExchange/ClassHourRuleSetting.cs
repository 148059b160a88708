using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Platform.ClassHourExchange
{
    public class ClassHourRuleSetting
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassHourRuleSetting"/> class.
        /// </summary>
        /// <param name="configurationSection">配置节.</param>
        public ClassHourRuleSetting(IConfigurationSection configurationSection)
        {
            // A missing "ExchangeRule" key reads as 0.
            ConfigurationSection = configurationSection;
        }

        /// <summary>
        /// 配置节.
        /// </summary>
        public IConfigurationSection ConfigurationSection { get; }

        /// <summary>
        /// 学时兑换规则.
        /// </summary>
        public int ExchangeRule => ConfigurationSection.GetValue<int>("ExchangeRule");
    }
}
