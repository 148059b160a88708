/*
 * Exposes the "Setting" section of the JSON settings file whose path goes to the base.
 */
using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Connection
{
    public class DRANODEXFinancialSetting : JsonSettingBase
    {
        public DRANODEXFinancialSetting(string path) : base(path)
        {
        }

        public IConfigurationSection Setting => Configuration.GetSection("Setting");
    }
}
