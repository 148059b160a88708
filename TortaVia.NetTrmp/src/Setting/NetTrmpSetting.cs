/*
 * Builds the three setting groups from the subfolders connection, platform and form under one root
 * folder. The static helpers read a single JSON file either as a JObject or as a typed object.
 */
using System.IO;
using TortaVia.NetTrmp.Setting.Connection;
using TortaVia.NetTrmp.Setting.Form;
using TortaVia.NetTrmp.Setting.Platform;
using Newtonsoft.Json.Linq;

namespace TortaVia.NetTrmp.Setting
{
    /// <summary>
    /// NetTrmp配置
    /// </summary>
    public class NetTrmpSetting
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public NetTrmpSetting(string path)
        {
            Connection = new ConnectionSetting(Path.Combine(path, "connection")); 
            // The platform folder is tiered, with the default name from NetTrmpConst, so every
            // lookup layers its own file over the default file.
            Platform = new SameSettingDirectory<PlatformSetting>(Path.Combine(path, "platform"), NetTrmpConst.DefaultCustomerToken, true, ".json");
            // Form uses the plain defaults: no default file, no tiering and a .json extension, so
            // each key needs its own file.
            Form = new SameSettingDirectory<Form.Setting>(Path.Combine(path, "form"));
        }

        /// <summary>
        /// 环境链接配置
        /// </summary>
        public ConnectionSetting Connection { get; }

        /// <summary>
        /// 平台功能配置
        /// </summary>
        public SameSettingDirectory<PlatformSetting> Platform { get; }

        /// <summary>
        /// 表单配置
        /// </summary>
        public SameSettingDirectory<Form.Setting> Form { get; }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <param name="path"></param>
        public static T ReadJsonSetting<T>(string path)
        {
            var json = ReadJsonSetting(path);
            // A blank file gives default(T), which is null for reference types, rather than an
            // empty object.
            return json==null ? default(T) : json.ToObject<T>();
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <param name="path"></param>
        public static JObject ReadJsonSetting(string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException("设定文件未找到", path);
            var json = File.ReadAllText(path);
            // Whitespace-only content returns null instead of failing to parse; malformed JSON
            // still throws from JObject.Parse.
            return string.IsNullOrWhiteSpace(json) ? null : JObject.Parse(json);
        }

    }
}
