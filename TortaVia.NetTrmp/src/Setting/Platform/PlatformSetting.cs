/*
 * A platform file type that SameSettingDirectory binds from JSON. Each property builds a new
 * wrapper over a top-level section on every access, so values follow the current Configuration.
 * Section keys match case-insensitively, so "global" also finds "Global". Some section names
 * differ from the property names: YearPlanSetting reads "YearPlanRelated".
 * CustomConfigurationSetting is namespace-qualified because both imported namespaces declare a
 * class with that name.
 */
using TortaVia.NetTrmp.Setting.Platform.ClassHourExchange;
using TortaVia.NetTrmp.Setting.Platform.CustomConfiguration;
using TortaVia.NetTrmp.Setting.Platform.PlanImplementationRelated;
using TortaVia.NetTrmp.Setting.Platform.TrainingProgramRelated;
using TortaVia.NetTrmp.Setting.Platform.YearPlanRelated;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;

namespace TortaVia.NetTrmp.Setting.Platform
{
    /// <summary>
    /// 平台设置 
    /// </summary>
    public class PlatformSetting : SameSettingItem
    {

        /// <summary>
        /// 重载绑定方法
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="path"></param>
        /// <param name="optional"></param>
        protected override void BindingConfig(IConfigurationBuilder builder, string path, bool optional)
        {
            // The optional flag comes from Bind: the first file is required and each later
            // override is optional. reloadOnChange is on.
            builder.AddJsonFile(path, optional, true);
        }

        /// <summary>
        /// 全局设置
        /// </summary>
        public GlobalSetting Global => new GlobalSetting(Configuration.GetSection("global"));
        
        /// <summary>
        /// 调课相关配置
        /// </summary>
        public ClassHourExchangeSetting ClassHourExchangeSetting => new ClassHourExchangeSetting(Configuration.GetSection("ClassHourExchange"));

        /// <summary>
        /// 计划施训相关配置
        /// </summary>
        public PlanImplementationRelatedSetting PlanImplementationRelatedSetting => new PlanImplementationRelatedSetting(Configuration.GetSection("PlanImplementationRelated"));
        /// <summary>
        /// 培训计划相关配置
        /// </summary>
        public TrainingProgramRelatedSetting TrainingProgramRelatedSetting => new TrainingProgramRelatedSetting(Configuration.GetSection("TrainingProgramRelated"));
        /// <summary>
        /// 年度计划
        /// </summary>
        public YearPlanSetting YearPlanSetting => new YearPlanSetting(Configuration.GetSection("YearPlanRelated"));
        /// <summary>
        /// 自定义配置
        /// </summary>
        public CustomConfiguration.CustomConfigurationSetting CustomConfigurationSetting => new CustomConfiguration.CustomConfigurationSetting(Configuration.GetSection("CustomConfiguration"));
    }
}
