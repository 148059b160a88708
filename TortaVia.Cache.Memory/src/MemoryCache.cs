/*
 * Wraps an in-process Microsoft memory cache behind ICache, with each member passing straight
 * through to the instance held in Cache. Clear swaps in a new, empty instance instead of evicting
 * entries, so code holding the earlier Cache value still sees its entries.
 */
using Microsoft.Extensions.Caching.Memory;
using System.Collections.Concurrent;
using System;
using Microsoft.Extensions.DependencyInjection;

using System.Collections.Generic;

namespace TortaVia.Cache.Memory
{
    public class MemoryCache : ICache
    {
        /// <summary>
        /// Reassigned by Clear, so read it again after clearing rather than keeping the reference.
        /// </summary>
        public Microsoft.Extensions.Caching.Memory.MemoryCache Cache { get; private set; }

        public MemoryCache()
        {
            Cache = new Microsoft.Extensions.Caching.Memory.MemoryCache(new MemoryCacheOptions());
        }

        /// <summary>
        /// 获取相应的缓存值，如果没有则返回Null
        /// </summary>
        public object Get(string key)
        {
            return Cache.Get(key);
        }

        /// <summary>
        /// 根据相应的键，写入响应的值到缓存中
        /// </summary>
        /// <param name="key">对象的键</param>
        /// <param name="value">对象值</param>
        /// <param name="tspan">相对过期时间</param>
        public void Insert(string key, object value, TimeSpan tspan)
        {
            // The TimeSpan counts from insertion and is not sliding: with five minutes, the entry
            // expires five minutes after insertion even if it is read.
            Cache.Set(key, value, tspan);
        }

        /// <summary>
        /// 根据相应的键，写入响应的值到缓存中
        /// </summary>
        /// <param name="key">对象的键</param>
        /// <param name="value">对象值</param>
        /// <param name="time">绝对过期时间</param>
        public void Insert(string key, object value, DateTime time)
        {
            // The DateTime converts implicitly to DateTimeOffset and sets a fixed expiry moment.
            Cache.Set<object>(key, value, time);
        }

        public void Remove(string key)
        {
            Cache.Remove(key);
        }

        public void Clear()
        {
            // Builds a fresh instance with default options, mirroring the constructor.
            Cache = new Microsoft.Extensions.Caching.Memory.MemoryCache(new MemoryCacheOptions());
        }
    }
}
