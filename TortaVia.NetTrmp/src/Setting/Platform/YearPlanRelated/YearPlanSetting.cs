/*
 * Wraps the section that PlatformSetting reads from "YearPlanRelated". It exposes its "Decompose"
 * child as a YearPlanRelatedSetting, which is where IsDecompose and BeginRange are read.
 */
using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Platform.YearPlanRelated
{
    /// <summary>
    /// 年度计划
    /// </summary>
    public class YearPlanSetting
    {
        /// <summary>
        /// 配置节点
        /// </summary>
        public IConfigurationSection ConfigurationSection { get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public YearPlanSetting(IConfigurationSection configurationSection)
        {
            // The section is stored as given and child wrappers are created on demand.
            ConfigurationSection = configurationSection;
        }

        /// <summary>
        /// 分解配置
        /// </summary>
        public YearPlanRelatedSetting YearPlanRelatedSetting => new YearPlanRelatedSetting(ConfigurationSection.GetSection("Decompose"));

    }
}
