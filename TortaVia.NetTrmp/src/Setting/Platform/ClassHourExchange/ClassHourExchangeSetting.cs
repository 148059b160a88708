using Microsoft.Extensions.Configuration; 

namespace TortaVia.NetTrmp.Setting.Platform.ClassHourExchange
{
    /// <summary>
    /// 调课相关配置
    /// </summary> 									
    public class ClassHourExchangeSetting
    {
 
        /// <summary>
        /// 配置节点
        /// </summary>
        public IConfigurationSection ConfigurationSection { get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ClassHourExchangeSetting(IConfigurationSection configurationSection)
        {
            // Flags below read false when missing, so the documented "default 1" behaviour needs
            // an explicit true.
            ConfigurationSection = configurationSection;
        }

        /// <summary>
        /// 是否停课 当类型是调课时 1是停课 默认是-1 调换课时
        /// </summary>
        public bool IsEvict => ConfigurationSection.GetValue<bool>("IsEvict");

        /// <summary>
        /// 是否开启审核校对调课 -1为不开启 默认1开启
        /// </summary>
        public bool IsCheckCollate => ConfigurationSection.GetValue<bool>("IsCheckCollate");

        /// <summary>
        /// 是否开启教务保存时自动生成停课申请 -1为不开启 默认1开启
        /// </summary>
        public bool IsSaveWait => ConfigurationSection.GetValue<bool>("IsSaveWait");

        /// <summary>
        /// 学时兑换规则配置.
        /// </summary>
        public ClassHourRuleSetting ClassHourRuleSetting => new ClassHourRuleSetting(ConfigurationSection.GetSection("ClassHourRule"));
    }
}
