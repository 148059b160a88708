/*
 * Exposes the "Setting" section of the email configuration JSON file.
 */
using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Connection
{
    public class EmailUrlSetting: JsonSettingBase
    {
        public EmailUrlSetting(string path) : base(path)
        {
        }

        public IConfigurationSection Setting => Configuration.GetSection("Setting");
    }
}
