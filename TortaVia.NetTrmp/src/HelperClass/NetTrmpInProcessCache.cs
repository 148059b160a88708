using TortaVia.Cache;
using TortaVia.Cache.Memory;
using TortaVia.MessageQueue;
using System;

namespace TortaVia.NetTrmp.HelperClass
{
    /// <summary>
    /// 运行中应用程序的缓存.
    /// </summary>
    internal class NetTrmpInProcessCache : ICache
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NetTrmpInProcessCache"/> class.
        /// </summary>
        public NetTrmpInProcessCache()
        {
            // Entries live only in this process. Removals are broadcast over the message queue so
            // that other instances drop the same key.
            Cache = new MemoryCache();
            UpdateMessagePublish = NetTrmpEnvironment.MessageQueue.CreatPublisher<string>(new MessageQueue.PublishSetting<string>
            {
                MessageTypeId = MessageTypeId,
            });
            // A temporary consumer on the same message type receives every broadcast, including
            // the ones this instance sent, and deletes the named key locally.
            NetTrmpEnvironment.MessageQueue.SetCustomer<string>(new MessageQueue.CustomerSetting<string>
            {
                Action = DeleteCache,
                CustomerQueueId = null,
                MessageTypeId = MessageTypeId,
                TempCustomer = true,
            });
        }

        private MemoryCache Cache { get; }

        /// <summary>
        /// 广播消息发布.
        /// </summary>
        private MessageQueue.IPublisher<string> UpdateMessagePublish { get; }

        /// <summary>
        /// 消息类型Id.
        /// </summary>
        private static string MessageTypeId { get; } = typeof(NetTrmpInProcessCache).FullName;

        /// <summary>
        /// 接收消息删除缓存.
        /// </summary>
        /// <param name="routeKey">routeKey.</param>
        /// <param name="cacheKey">cacheKey.</param>
        /// <returns>成功标识.</returns>
        private bool DeleteCache(string routeKey, string cacheKey)
        {
            // Blank keys are ignored. Returning true acknowledges the message in every case.
            if (!string.IsNullOrWhiteSpace(cacheKey)) Cache.Remove(cacheKey);
            return true;
        }

        /// <summary>
        /// Gets缓存.
        /// </summary>
        /// <param name="key">键.</param>
        /// <returns>值.</returns>
        public object Get(string key)
        {
            return Cache.Get(key);
        }

        /// <summary>
        /// Insert.
        /// </summary>
        /// <param name="key">键.</param>
        /// <param name="value">值.</param>
        /// <param name="tspan">滑动过期.</param>
        public void Insert(string key, object value, TimeSpan tspan)
        {
            Cache.Insert(key, value, tspan);
        }

        /// <summary>
        /// Insert.
        /// </summary>
        /// <param name="key">键.</param>
        /// <param name="value">值.</param>
        /// <param name="time">到期时间.</param>
        public void Insert(string key, object value, DateTime time)
        {
            Cache.Insert(key, value, time);
        }

        /// <summary>
        /// Remove Cache.
        /// </summary>
        /// <param name="key">键.</param>
        public void Remove(string key)
        {
            // The key is removed locally before it is published, so the sending instance is
            // already clear when the broadcast goes out.
            Cache.Remove(key);
            UpdateMessagePublish.MessagePublish(key);
        }

        /// <summary>
        /// Clear only empties the local cache and does not notify the other instances.
        /// </summary>
        public void Clear()
        {
            Cache.Clear();
        }
    }
}
