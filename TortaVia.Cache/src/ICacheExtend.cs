/*
 * Adds helpers over any ICache: inserts that take a minute count (default 20) as a duration or a
 * local-clock deadline, typed reads, and read-through loading. In read-through loading,
 * GetOrAddCache returns a cached value of type T, or else runs the factory and stores its non-null
 * result.
 */
using System;

namespace TortaVia.Cache
{
    public static class ICacheExtend
    {
        private const int DefaultMin = 20;

        public static void InsertSlider(this ICache cache, string key, object value, int min= DefaultMin)
        {
            cache.Insert(key, value, new TimeSpan(0, min, 0));
        }

        public static void InsertAbsolute(this ICache cache, string key, object value, int min = DefaultMin)
        {
            // The deadline uses local time (DateTime.Now), not UTC.
            cache.Insert(key, value, DateTime.Now.AddMinutes(min));
        }

        public static void Insert(this ICache cache, string key, object value)
        {
            cache.Insert(key, value, DateTime.Now.AddMinutes(DefaultMin));
        }

        public static T GetOrAddCache<T>(this ICache cache, string key, Func<string, T> creat)
        {
            var val = cache.Get(key);
            // A value of another type counts as a miss, and the factory's result is then inserted
            // under the same key.
            if (val != null && val is T)
            {
                return (T)val;
            }
            // With no factory, a miss yields default(T) and nothing is stored.
            if (creat == null) return default(T);

            val = creat.Invoke(key);
            if (val!=null)
            cache.Insert(key, val);
            // A null result is returned but not cached, so each later call runs the factory again.
            return (T)val;
        }
        public static T GetOrAddCache<T>(this ICache cache, string key, Func<string, T> creat, DateTime time)
        {
            var val = cache.Get(key);
            if (val != null && val is T)
            {
                return (T)val;
            }
            if (creat == null) return default(T);

            val = creat.Invoke(key);
            if (val != null)
                cache.Insert(key, val,time);
            return (T)val;
        }

        public static T GetOrAddCache<T>(this ICache cache, string key, Func<string, T> creat, TimeSpan span)
        {
            var val = cache.Get(key);
            if (val != null && val is T)
            {
                return (T)val;
            }
            if (creat == null) return default(T);

            val = creat.Invoke(key);
            if (val != null)
                cache.Insert(key, val, span);
            return (T)val;
        }


        public static T Get<T>(this ICache cache, string key)
        {
            var val = cache.Get(key);
            if (val != null && val is T)
            {
                return (T)val;
            }
            // A missing entry and a wrongly typed one both give default(T).
            return default(T);
        }
    }
}
