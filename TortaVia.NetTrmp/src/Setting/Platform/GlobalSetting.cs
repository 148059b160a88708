/*
 * Wraps the "global" section of a platform file, and each property reads the section again on
 * every access. A missing YearSystemBuild falls back to the current calendar year, and a missing
 * LoggerDebug reads as false.
 */
using System;
using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Platform
{
    /// <summary>
    /// 全局配置
    /// </summary>
    public class GlobalSetting
    {
        /// <summary>
        /// 配置节点
        /// </summary>
        public IConfigurationSection ConfigurationSection { get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public GlobalSetting(IConfigurationSection configurationSection)
        {
            // The section is only kept, not copied, so reads reflect the configuration it came
            // from.
            ConfigurationSection = configurationSection;
        }

        /// <summary>
        /// 获取年度系统创建年份，
        /// </summary>
        public int YearSystemBuild => ConfigurationSection.GetValue<int>("YearSystemBuild", DateTime.Now.Year);

        /// <summary>
        /// 是否对日志进行过滤，为了控制日志产生量
        /// </summary>
        public bool LoggerDebug => ConfigurationSection.GetValue<bool>("LoggerDebug",false);
    }
}
