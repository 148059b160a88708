/*
 * Keeps an import object in the ASP.NET cache between requests, keyed by file id, with a two-hour
 * sliding expiration. Both methods need HttpContext.Current.
 */
using System;
using System.Web;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import
{
    /// <summary>
    /// 强改证书库导入缓存信息
    /// </summary>
    public static class CertificateImportCacheHelper
    {
        public static void AddCache(Guid fileid, TraMSImportBase import)
        {
            string key = GetCacheName(fileid);
            // Insert replaces any entry with the same key. Each access restarts the two-hour
            // window.
            HttpContext.Current.Cache.Insert(key, import, null, System.Web.Caching.Cache.NoAbsoluteExpiration,
                new TimeSpan(2, 0, 0));
        }

        public static TraMSImportBase GetCache(Guid fileid)
        {
            string key = GetCacheName(fileid);
            // Returns null when the entry has expired, was never added, or is not a
            // TraMSImportBase.
            return HttpContext.Current.Cache.Get(key) as TraMSImportBase;
        }

        private static string GetCacheName(Guid fileid)
        {
            return "planCertificateimport-" + fileid;
        }
    }
}
