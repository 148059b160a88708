/*
 * Loads and caches one T per key from a folder of files in the same format. A key is turned into a
 * file path; tiered mode binds the default file and then the key's file on top of it, while
 * non-tiered mode falls back to the default setting when the key's file is missing. Cache keys are
 * trimmed and matched case-insensitively, and nothing shown removes or reloads an entry once it is
 * cached.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace TortaVia.NetTrmp.Setting
{

    /// <summary>
    /// 相同设置格式的文档配置目录
    /// </summary>
    public class SameSettingDirectory<T> where T : SameSettingItem, new()
    {
        /// <summary>
        /// 存储缓存列表
        /// </summary>
        private ConcurrentDictionary<string, T> SettingDictionary { get; }

        /// <summary>
        /// 设置文件存储目录
        /// </summary>
        private string DirectoryPath { get; }

        /// <summary>
        /// 配置文件后缀名
        /// </summary>
        public string Extension { get; }

        /// <summary>
        /// 默认配置文件名
        /// </summary>
        public string DefaultName { get; }

        /// <summary>
        /// 默认
        /// </summary>
        public T DefaultSetting => GetSetting(DefaultName, true);

        /// <summary>
        /// 启用分层存储，文件不存在是使用默认文档。
        /// </summary>
        public bool Tier { get; }

        /// <summary>
        /// 默认配置文件后缀为json
        /// </summary>
        /// <param name="basePath">主路径</param> 
        public SameSettingDirectory(string basePath) : this(basePath, null)
        {
        }

        /// <summary>
        /// 默认配置文件后缀为json
        /// </summary>
        /// <param name="basePath">主路径</param> 
        /// <param name="def">默认文档名称</param>
        public SameSettingDirectory(string basePath, string def) : this(basePath, def, ".json")
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="basePath">主路径</param> 
        /// <param name="def">默认文档名称</param>
        /// <param name="extension">后缀名</param>
        public SameSettingDirectory(string basePath, string def, string extension):this(basePath,def,false,extension)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="basePath">主路径</param> 
        /// <param name="def">默认文档名称</param>
        /// <param name="tier">启用分层存储</param>
        public SameSettingDirectory(string basePath, string def,bool tier):this(basePath,def,tier, ".json")
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="basePath">主路径</param>
        /// <param name="def">默认文档名称</param>
        /// <param name="tier">启用分层存储</param>
        /// <param name="extension">配置文档的后缀名</param>
        public SameSettingDirectory(string basePath, string def,bool tier,string extension)
        {
            // All validation happens up front, so a constructed instance always points at an
            // existing folder with a usable extension.
            if(string.IsNullOrWhiteSpace(basePath)) throw new ArgumentNullException(nameof(basePath));
            if (!Directory.Exists(basePath)) throw new DirectoryNotFoundException(basePath);
            if (string.IsNullOrWhiteSpace(extension))throw new ArgumentNullException(nameof(extension));
            // A default file is required in tiered mode because every tiered load binds the
            // default file first.
            if(tier && string.IsNullOrWhiteSpace(def)) throw new ArgumentException("当启用分层存储时必须设置默认文档");
            DefaultName = def;
            Tier = tier;
            DirectoryPath = basePath.Trim();
            // Normalises the extension: "json", ".json" and " .json " all become ".json", and
            // "..json" also becomes ".json".
            Extension = "." + extension.Trim().TrimStart('.');
            // The case-insensitive comparer makes "Acme" and "acme" share one cached entry.
            SettingDictionary=new ConcurrentDictionary<string, T>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 获取完整文件路径
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetFilePath(string key)
        {
            // With extension ".json", key "acme" becomes "acme.json", while "acme.JSON" is kept as
            // is because the suffix check ignores case.
            var filename = key;
            //检车后缀名
            if (!key.EndsWith(Extension, StringComparison.OrdinalIgnoreCase))  filename = key + Extension;
            return Path.Combine(DirectoryPath, filename);
        }

        /// <summary>
        /// 通过Key获取设定，Key会自动trim
        /// </summary>
        /// <param name="key"></param>
        /// <param name="throwNotFound">未找到抛出异常</param>
        public T GetSetting(string key,bool throwNotFound)
        {
            // A blank key falls back to DefaultName; without a default it throws or returns
            // default(T), depending on throwNotFound.
            T setting;
            if (string.IsNullOrWhiteSpace(key))
            { 
                if (string.IsNullOrWhiteSpace(DefaultName))
                {
                    if(throwNotFound)throw new ArgumentNullException(nameof(key));
                    return default(T);
                }
                key = DefaultName;
            }
            // Trimming after the fallback keeps " acme " and "acme" on the same cache entry.
            key = key.Trim();
            //如果已经加载，则返回
            if (SettingDictionary.TryGetValue(key, out setting)) return setting;
            //加载配置文件信息
            List<string> files = new List<string>();
            // Tiered: for key "acme" with default "allRanking", the list is allRanking.json then
            // acme.json, so acme's values win. A missing key file is allowed because later files
            // bind as optional, but a missing default file makes the build throw.
            if(Tier)
            {
                files.Add(GetFilePath(DefaultName));
                // When the key is the default itself, the default file is added only once.
                if (!key.Equals(DefaultName, StringComparison.OrdinalIgnoreCase))
                {
                    files.Add(GetFilePath(key));
                }
            }
            else
            {
                var file = GetFilePath(key);
                if (!File.Exists(file))
                {
                    // The throw does not depend on throwNotFound; it also stops DefaultSetting
                    // from calling back into itself when the default file is the one missing.
                    if(string.IsNullOrWhiteSpace(DefaultName)||DefaultName.Equals(key,StringComparison.OrdinalIgnoreCase))throw new FileNotFoundException(file);
                    // The fallback is cached under the default name, not under this key, so each
                    // later lookup of the missing key checks the disk again.
                    return DefaultSetting;
                }
                files.Add(file);
            }
            
            //加载文件
            setting = new T();
            // Bind builds the configuration, with each later file overriding keys from the earlier
            // ones.
            setting.Bind(files.ToArray());
            //添加到缓存
            SettingDictionary.AddOrUpdate(key, k => setting, (k, v) => setting);
            return setting;
        }

        /// <summary>
        /// 通过Key获取设定，Key会自动trim
        /// </summary>
        /// <param name="key"></param>
        public T this[string key] => GetSetting(key, true);
    }
}
