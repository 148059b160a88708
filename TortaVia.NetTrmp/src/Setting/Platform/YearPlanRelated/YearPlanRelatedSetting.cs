using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Platform.YearPlanRelated
{
    /// <summary>
    /// 年度计划
    /// </summary>
    public class YearPlanRelatedSetting
    {
        /// <summary>
        /// 配置节点
        /// </summary>
        public IConfigurationSection ConfigurationSection { get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public YearPlanRelatedSetting(IConfigurationSection configurationSection)
        {
            // The section is kept, not copied; values are read on each access.
            ConfigurationSection = configurationSection;
        }

        /// <summary>
        /// 是否分解，bool类型 ，默认FALSE
        /// </summary>
        public bool IsDecompose => ConfigurationSection.GetValue<bool>("IsDecompose");

        /// <summary>
        /// 年度分解计划启始日期范围，非必须，如果不填，默认为当半年。 例如：2 此功能只作用 分解计划预算创建使用
        /// </summary>
        public string BeginRange => ConfigurationSection.GetValue<string>("BeginRange");
    }
}
