/*
 * Abstract base that loads one required JSON file into Configuration when it is constructed. It
 * throws if the path is blank or the file does not exist, so a derived instance always holds a
 * built configuration.
 */
using System;
using System.IO;
using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting
{
    /// <summary>
    /// 通过Json配置管理的类型基
    /// </summary>
    public abstract class JsonSettingBase
    {
        /// <summary>
        /// 配置器
        /// </summary>
        protected IConfiguration Configuration { get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        protected JsonSettingBase(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) throw new ArgumentNullException(path);
            if (!File.Exists(path)) throw new FileNotFoundException(path);
            var builder = new ConfigurationBuilder();
            // Not optional, with reloadOnChange on, so later edits to the file show up in
            // Configuration.
            builder.AddJsonFile(path, false, true);
            Configuration = builder.Build();
        }
    }
}
