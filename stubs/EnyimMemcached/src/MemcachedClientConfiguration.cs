// Stand-in for the EnyimMemcached client (not served): the server list, protocol and socket settings.
using System.Collections.Generic;
using Enyim.Caching.Memcached;

namespace Enyim.Caching.Configuration
{
    public class MemcachedClientConfiguration
    {
        public IList<string> Servers { get; } = new List<string>();
        public MemcachedProtocol Protocol { get; set; } = MemcachedProtocol.Binary;
        public SocketPoolConfiguration SocketPool { get; } = new SocketPoolConfiguration();

        /// <summary>Adds a server as "host:port" (port 11211 when missing).</summary>
        public void AddServer(string address)
        {
            Servers.Add(address);
        }
    }
}
