/*
 * Exposes the "Setting" section of the SMS configuration JSON file.
 */
using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Connection
{
    public class SmsSetting: JsonSettingBase
    {
        public SmsSetting(string path) : base(path)
        {
        }

        public IConfigurationSection Setting => Configuration.GetSection("Setting");
    }
}
