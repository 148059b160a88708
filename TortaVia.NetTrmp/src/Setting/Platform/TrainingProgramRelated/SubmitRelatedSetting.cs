using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Platform.TrainingProgramRelated
{
    /// <summary>
    /// 提交相关配置
    /// </summary>
    public class SubmitRelatedSetting
    {
        /// <summary>
        /// 配置节点
        /// </summary>
        public IConfigurationSection ConfigurationSection { get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public SubmitRelatedSetting(IConfigurationSection configurationSection)
        {
            // Each flag below reads false when missing; numeric values throw on conversion.
            ConfigurationSection = configurationSection;
        }

        /// <summary>
        /// 是否课程提交开启相关验证  -1 课程提交不开启 默认1开启
        /// </summary>
        public bool IsCourse => ConfigurationSection.GetValue<bool>("IsCourse");

        /// <summary>
        /// 是否学员提交开启相关验证   -1 学员提交不开启 默认1开启
        /// </summary>
        public bool IsStudent => ConfigurationSection.GetValue<bool>("IsStudent");
        /// <summary>
        /// 是否经费提交开启相关验证 -1 经费提交不开启 默认1开启
        /// </summary>
        public bool IsCost => ConfigurationSection.GetValue<bool>("IsCost");

        /// <summary>
        /// 是否考核原则提交开启相关验证 -1 考核原则提交不开启 默认1开启
        /// </summary>
        public bool IsExam => ConfigurationSection.GetValue<bool>("IsExam");

        /// <summary>
        /// 是否编制人员提交开启相关验证 -1 编制人员提交不开启 默认1开启
        /// </summary>
        public bool IsPreparedBy => ConfigurationSection.GetValue<bool>("IsPreparedBy");
    }
}
