using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting
{
    /// <summary>
    /// 相同格式的设定类型项
    /// </summary>
    public abstract class SameSettingItem
    {
        /// <summary>
        /// 绑定设定时，设置使用何种格式。
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="path"></param>
        /// <param name="optional">指定此文件是否设为可选</param>
        protected abstract void BindingConfig(IConfigurationBuilder builder, string path,bool optional);

        /// <summary>
        /// 加载的配置信息对象
        /// </summary>
        public IConfiguration Configuration { get; private set; }

        /// <summary>
        /// 绑定设置路径.
        /// 如果绑定多个文件，则后一个文件是对前一个文件的掩盖。
        /// </summary>
        /// <param name="path">文件路径</param>
        public virtual void Bind(params string[] path)
        {
            var builder=new ConfigurationBuilder();
            // Only the first file is required; later files are optional and, being added later,
            // override earlier keys.
            for (var i = 0; i < path.Length; i++) BindingConfig(builder, path[i], i > 0);
            Configuration = builder.Build();
        }
    }
}
