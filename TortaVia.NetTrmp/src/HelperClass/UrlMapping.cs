/*
 * Parses a mapping string of pipe-separated entries, each either "authority$url" or a bare default
 * url, into a case-insensitive authority-to-url dictionary plus a default url. GetUrl then picks
 * the url for a request's authority and falls back to the default. Get shares instances per raw
 * string through the in-process cache.
 */
using TortaVia.Cache;
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace TortaVia.NetTrmp.HelperClass
{
    public class UrlMapping
    {
        /// <summary>
        /// Uses the raw mapping string as the cache key and a 30-minute span, with the constructor
        /// as the value factory.
        /// </summary>
        public static UrlMapping Get(string value) => NetTrmpEnvironment.InProcessCache.GetOrAddCache(value, (key) => new UrlMapping(key), TimeSpan.FromMinutes(30));

        /// <summary>
        /// 初始化.
        /// </summary>
        /// <param name="formatedMappings">格式化URL映射字符串.</param>
        public UrlMapping(string formatedMappings)
        {
            //例：localhost:50000$http://localhost:50004/|http://localhost:50005/
            DefaultUrl = null;
            // Ignoring case lets "LOCALHOST:50000" match an entry written as "localhost:50000".
            UrlDictionary = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Null or blank input leaves no entries and a null DefaultUrl, so GetUrl then returns
            // null.
            if (string.IsNullOrWhiteSpace(formatedMappings))
                return;
            string[] mappings = formatedMappings.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string mapping in mappings)
            {
                if (string.IsNullOrWhiteSpace(mapping))
                {
                    continue;
                }

                string[] mappingSegments = mapping.Split(new[] { '$' }, StringSplitOptions.RemoveEmptyEntries);
                if (mappingSegments.Length >= 2)
                {
                    // A repeated authority keeps the url of its last entry.
                    UrlDictionary.AddOrUpdate(mappingSegments[0], key => mappingSegments[1], (k, v) => mappingSegments[1]);
                }
                else if (mappingSegments.Length == 1)
                {
                    string defaultUrl = mappingSegments[0];
                    if (string.IsNullOrWhiteSpace(defaultUrl))
                    {
                        continue;
                    }

                    // With several bare entries, the last one wins.
                    DefaultUrl = defaultUrl;
                }
            }

            // ConcurrentDictionary has no defined enumeration order, so this fallback is not tied
            // to the order of entries in the string.
            if (string.IsNullOrWhiteSpace(DefaultUrl) && UrlDictionary.Count > 0)
            {
                DefaultUrl = UrlDictionary.Values.FirstOrDefault();
            }
        }

        /// <summary>
        /// 默认URL.
        /// </summary>
        public string DefaultUrl { get; }

        /// <summary>
        /// 域名 - URL 匹配关系.
        /// </summary>
        private ConcurrentDictionary<string, string> UrlDictionary { get; }

        public string GetUrl(Uri requestDomain)
        {
            // Authority is host plus any non-default port, such as "localhost:50000"; a default
            // port is left out, so entries must be written in that form to match.
            string requestDomainAuthority = requestDomain.Authority;
            if (UrlDictionary.TryGetValue(requestDomainAuthority, out string apiUrl))
                return apiUrl;
            else
                return DefaultUrl;
        }
    }
}
