/*
 * Exposes the Memcached connection string from its JSON settings file, read on each access.
 */
using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Connection
{
    public class MemcachedConnection : JsonSettingBase
    {
        public MemcachedConnection(string path) : base(path)
        {
        }

        public string ConnectionString => Configuration.GetValue<string>("ConnectionString");
    }
}
