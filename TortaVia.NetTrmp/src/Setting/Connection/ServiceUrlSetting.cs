/*
 * Turns the FileServer mapping string into a UrlMapping through UrlMapping.Get, which shares
 * instances through its 30-minute cache.
 */
using TortaVia.NetTrmp.HelperClass;
using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Connection
{
    public class ServiceUrlSetting : JsonSettingBase
    {
        public ServiceUrlSetting(string path) : base(path)
        {
        }

        public UrlMapping FileServer => HelperClass.UrlMapping.Get(Configuration.GetValue<string>("FileServer"));
    }
}
