/*
 * Static business-layer entry point for integral categories with int IDs, built the same way as
 * the detail-record class. One shared data-access object does the work. GetModel caches single
 * categories under "<full type name>-<ID>". Update and Delete evict that key before writing, so
 * the next read reloads from the store.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.Model.Integral;
using TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Integral;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Integral
{
    /// <summary>
    /// 积分（分类）
    /// </summary>
    public static class IntegralCategory
    {
        /// <summary>
        /// Shared, created once per type initialisation, and used by all methods.
        /// </summary>
        static readonly SQLServerDAL.Integral.IntegralCategory dal = new SQLServerDAL.Integral.IntegralCategory();

        #region 基本方法
        public static bool Add(string customerToken, Model.Integral.IntegralCategory model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, Model.Integral.IntegralCategory model)
        {
            // Evicted even if the update then fails.
            DeleteCache(model.ID);
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, int ID)
        {
            DeleteCache(ID);
            return dal.Delete(customerToken, ID);
        }

        public static Model.Integral.IntegralCategory GetModel(string customerToken, int ID)
        {
            // Must match the key built in DeleteCache, or eviction will not clear the entry.
            string key = $"{typeof(Model.Integral.IntegralCategory).FullName}-{ID}";
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, key1 =>
            {
                // The loader runs only on a cache miss and takes the first row matching the ID.
                var list = Search<Model.Integral.IntegralCategory>(customerToken, ID: ID);
                return list?.FirstOrDefault();
            });
        }

        public static void DeleteCache(int ID)
        {
            string key = $"{typeof(Model.Integral.IntegralCategory).FullName}-{ID}";
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        public static List<T> Search<T>(string customerToken, int? ID = null, int? ParentId = null, string Name = null,
            string Remark = null, PageInfo pageInfo = null) where T : Model.Integral.IntegralCategory, new()
        {
            return dal.Search<T>(customerToken, ID, ParentId, Name, Remark, pageInfo);
        }
        #endregion
    }
}
