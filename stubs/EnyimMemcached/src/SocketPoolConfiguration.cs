// Stand-in for the EnyimMemcached client (not served): the socket settings TortaVia.Cache.Memcached sets.
using System;

namespace Enyim.Caching.Configuration
{
    public class SocketPoolConfiguration
    {
        public int MinPoolSize { get; set; } = 10;
        public int MaxPoolSize { get; set; } = 20;
        public TimeSpan ConnectionTimeout { get; set; } = TimeSpan.FromSeconds(10);
        public TimeSpan DeadTimeout { get; set; } = TimeSpan.FromSeconds(10);
        public TimeSpan ReceiveTimeout { get; set; } = TimeSpan.FromSeconds(10);
        public TimeSpan QueueTimeout { get; set; } = TimeSpan.FromMilliseconds(100);
        public TimeSpan KeepAliveInterval { get; set; } = TimeSpan.FromMinutes(2);
        public TimeSpan KeepAliveStartDelay { get; set; } = TimeSpan.FromMinutes(2);
    }
}
