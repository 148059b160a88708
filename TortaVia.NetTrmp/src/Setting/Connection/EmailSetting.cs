/*
 * Reads an email settings JSON file and exposes its "Type" value as the instance type and its
 * "Setting" section.
 */
using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Connection
{
    public class EmailSetting : JsonSettingBase
    {
        public EmailSetting(string path) : base(path)
        {
        }

        /// <summary>
        /// 实例类型.
        /// </summary>
        public string InstanceType => Configuration.GetValue<string>("Type");

        public IConfigurationSection Setting => Configuration.GetSection("Setting");
    }
}
