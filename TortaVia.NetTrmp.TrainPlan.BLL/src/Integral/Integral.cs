/*
 * Static business-layer entry point for integral detail records (IntegralPeople) that hands every
 * call to one shared SQL Server data-access object. Reads by ID go through the process-wide
 * in-process cache, keyed by the model type's full name plus the ID. Update and Delete remove that
 * key before writing, so the next GetModel reloads from the store. Search, SearchNew,
 * SearchStatistics, Add and InsertList pass their arguments straight through and do not touch the
 * cache.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.Model.Integral;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Integral
{
    /// <summary>
    /// 积分（积分明细）
    /// </summary>
    public static class Integral
    {
        /// <summary>
        /// One data-access instance, created when the class is initialised and shared by every
        /// method and caller.
        /// </summary>
        static readonly SQLServerDAL.Integral.IntegralPeople dal = new SQLServerDAL.Integral.IntegralPeople();

        #region 基本方法
        public static bool Add(string customerToken, IntegralPeople model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, IntegralPeople model)
        {
            // The eviction runs before the write and whatever it returns, so a failed update still
            // drops the cached copy and the next read goes to the store.
            DeleteCache(model.ID);
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid ID)
        {
            DeleteCache(ID);
            return dal.Delete(customerToken, ID);
        }

        public static IntegralPeople GetModel(string customerToken, Guid ID)
        {
            // Example key: "<full type name>-<guid>". DeleteCache builds the same string, and the
            // two must stay identical or eviction silently misses.
            string key = $"{typeof(IntegralPeople).FullName}-{ID}";
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, key1 =>
            {
                // The cache is filled by a Search filtered only on ID. The first row is taken, or
                // null when the list is null or empty.
                var list = Search<IntegralPeople>(customerToken, ID: ID);
                return list?.FirstOrDefault();
            });
        }

        public static void DeleteCache(Guid ID)
        {
            string key = $"{typeof(IntegralPeople).FullName}-{ID}";
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        /// <summary>
        /// The type constraint must satisfy the data layer's own constraint on Search&lt;T&gt; for
        /// this call to compile.
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? ID = null, string UserName = null,
            int? FirstCategoryId = null, int? SecondCategoryId = null, decimal? Score = null, int? Year = null,
            int? Month = null, string Remark = null, string Creator = null, DateTime? CreateTime = null,
            DateTime? UpdateTime = null, string UpdateUser = null, int? State = null, string SearchText = null
            , string Company = null, string DataSources = null, string Company1 = null, string WorkType = null, PageInfo pageInfo = null) where T : IntegralPeople, new()
        {
            return dal.Search<T>(customerToken, ID, UserName, FirstCategoryId, SecondCategoryId, Score, Year, Month
                , Remark, Creator, CreateTime, UpdateTime, UpdateUser, State, SearchText
                , Company, DataSources, Company1, WorkType, pageInfo);
        }

        /// <summary>
        /// Same filters and order as Search, but routed to the data layer's SearchNew.
        /// </summary>
        public static List<T> SearchNew<T>(string customerToken, Guid? ID = null, string UserName = null,
            int? FirstCategoryId = null, int? SecondCategoryId = null, decimal? Score = null, int? Year = null,
            int? Month = null, string Remark = null, string Creator = null, DateTime? CreateTime = null,
            DateTime? UpdateTime = null, string UpdateUser = null, int? State = null, string SearchText = null
            , string Company = null, string DataSources = null, string Company1 = null, string WorkType = null, PageInfo pageInfo = null) where T : IntegralPeople, new()
        {
            return dal.SearchNew<T>(customerToken, ID, UserName, FirstCategoryId, SecondCategoryId, Score, Year, Month
                , Remark, Creator, CreateTime, UpdateTime, UpdateUser, State, SearchText, Company, DataSources, Company1, WorkType, pageInfo);
        }
        public static DataTable SearchStatistics(string customerToken, string searchText, string company, int? year, int? month, string workType, PageInfo pageInfo)
        {
            return dal.SearchStatistics(customerToken, searchText, company, year, month, workType, pageInfo);
        }
        #endregion

        public static bool InsertList(string customerToken,List<IntegralPeople> integralList)
        {
            return dal.InsertList(customerToken, integralList);
        }
    }
}
