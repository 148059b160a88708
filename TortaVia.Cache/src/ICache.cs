/*
 * String-keyed object cache contract whose inserts take an expiry as a duration or a time.
 */
using System;

namespace TortaVia.Cache
{
    public interface ICache
    {
        void Insert(string key, object value, TimeSpan tspan);

        void Insert(string key, object value, DateTime time);

        object Get(string key);

        void Remove(string key);

        void Clear();

    }
}
