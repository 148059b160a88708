using System;
using Enyim.Caching;
using Enyim.Caching.Configuration;
using Enyim.Caching.Memcached;

namespace TortaVia.Cache.Memcached
{
    /// <summary>
    /// Memcached 缓存
    /// </summary>
    /// <![CDATA[
    ///    MemcachedCache cache = new MemcachedCache();
    ///    cache.Insert("a", "aaa", new TimeSpan(1,2,3));
    ///    var value = cache.Get("a");
    /// ]]>
    public class MemcachedCache : ICache
    {
        /// <summary>
        /// Memcached 客户端对象
        /// </summary>
        public MemcachedClient MemClient { get; }

        /// <summary>
        /// 初始化 <see cref="MemcachedCache"/> class.
        /// </summary>
        /// <param name="servers">The servers.</param>
        /// <exception cref="System.ArgumentNullException">servers</exception>
        public MemcachedCache(string[] servers)
        {
            // An empty array is rejected the same as null, because a client with no servers could
            // never store or fetch anything.
            if (servers == null || servers.Length == 0)
            {
                throw new ArgumentNullException("servers");
            }

            var config = new MemcachedClientConfiguration();
            foreach (var server in servers)
            {
                config.AddServer(server);
            }
            // The text protocol is chosen explicitly; the binary protocol would need servers
            // started with binary support.
            config.Protocol = MemcachedProtocol.Text;
            var poolConfig = config.SocketPool;
            poolConfig.MinPoolSize = 4;
            poolConfig.MaxPoolSize = 512;
            // Connect, receive and queue waits are each capped at three seconds, so an unreachable
            // server fails a call quickly instead of stalling it.
            poolConfig.ConnectionTimeout = TimeSpan.FromSeconds(3);
            // A server marked dead is retried after three seconds.
            poolConfig.DeadTimeout = TimeSpan.FromSeconds(3);
            poolConfig.ReceiveTimeout = TimeSpan.FromSeconds(3);
            poolConfig.QueueTimeout = TimeSpan.FromSeconds(3);
            poolConfig.KeepAliveInterval = TimeSpan.FromSeconds(10);
            poolConfig.KeepAliveStartDelay = TimeSpan.FromSeconds(10);

            MemClient = new MemcachedClient(config);
        }

        /// <summary>
        /// 初始化 <see cref="MemcachedCache"/> class.
        /// </summary>
        public MemcachedCache()
            : this(new[] { "127.0.0.1:11211" })
        {
        }

        /// <summary>
        /// 将指定的键和对象添加到缓存中
        /// </summary>
        /// <param name="key">用于引用该对象的键</param>
        /// <param name="value">要放入缓存的项</param>
        /// <param name="tspan">有效时长</param>
        public void Insert(string key, object value, TimeSpan tspan)
        {
            // Set mode overwrites any existing value under the key, so a repeated Insert replaces
            // the entry rather than failing.
            MemClient.Store(StoreMode.Set, key, value, tspan);
        }

        /// <summary>
        /// 将指定的键和对象添加到缓存中
        /// </summary>
        /// <param name="key">用于引用该对象的键</param>
        /// <param name="value">要放入缓存的项</param>
        /// <param name="time">绝对过期时间</param>
        public void Insert(string key, object value, DateTime time)
        {
            MemClient.Store(StoreMode.Set, key, value, time);
        }

        /// <summary>
        /// 从缓存中移除指定键的项
        /// </summary>
        /// <param name="key">用于引用该对象的键</param>
        public void Remove(string key)
        {
            MemClient.Remove(key);
        }

        /// <summary>
        /// 获取指定的键是否在缓存中存储的对象
        /// </summary>
        /// <param name="key">要在缓存中查找的键</param>
        public object Get(string key)
        {
            // A missing or expired key yields null, so a stored null cannot be told apart from a
            // miss.
            return MemClient.Get(key);
        }

        /// <summary>
        /// 清除缓存中所有的对象
        /// </summary>
        public void Clear()
        {
            // FlushAll clears every entry on every configured server, including entries written by
            // other applications sharing those servers, not only keys stored through this class.
            MemClient.FlushAll();
        }
    }
}
