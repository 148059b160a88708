/*
 * Static business layer for annual-plan publish entries; it forwards each call to a single
 * data-access object and keeps single models in a per-customer in-process cache. Update and Delete
 * remove the cached entry before writing, so a later GetModelByCache reloads the model from
 * storage; Add does not touch the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TortaVia.NetTrmp.Common.Model;
using System.Data;
using TortaVia.Cache;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    using IDAL = TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
    using Model = TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
    /// <summary>
    /// 年度培训计划发布 BLL
    /// </summary>
    public static class PlanYearPublish
    {
        /// <summary>
        /// Created once when the class is first used and shared by every method.
        /// </summary>
        private readonly static IDAL.IPlanYearPublish dal = DALFactory.DataAccess.CreatDalInstace<IDAL.IPlanYearPublish>();

        public static bool Add(string customerToken, Model.PlanYearPublish model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, Model.PlanYearPublish model)
        {
            // The cache entry is removed before the write, whether or not the write then succeeds.
            DeleteCache(customerToken, model.PlanYearPublishId);
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid PlanYearPublishId)
        {
            DeleteCache(customerToken, PlanYearPublishId);
            return dal.Delete(customerToken, PlanYearPublishId);
        }

        /// <summary>
        /// Returns the first match, or null when the search yields nothing or null; the detail id
        /// is passed on only as an extra search argument.
        /// </summary>
        public static Model.PlanYearPublish GetModel(string customerToken, Guid PlanYearPublishId, Guid? PlanYearDetailId = null)
        {
            var l = Search<Model.PlanYearPublish>(customerToken, PlanYearPublishId, PlanYearDetailId);
            return l?.FirstOrDefault();
        }

        public static void DeleteCache(string customerToken, Guid PlanYearPublishId)
        {
            // Uses the same key format as GetModelByCache so that the two stay in step.
            var key = string.Format("PlanYearPublishModel-{0}-{1}", customerToken, PlanYearPublishId);
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        public static Model.PlanYearPublish GetModelByCache(
            string customerToken,
            Guid PlanYearPublishId,
            Guid? PlanYearDetailId = null)
        {
            // The key holds only the token and the publish id, so once an entry exists it is
            // returned for any PlanYearDetailId; the detail id affects only the lookup that first
            // fills the entry.
            var key = string.Format("PlanYearPublishModel-{0}-{1}", customerToken, PlanYearPublishId);
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, cacheKey => GetModel(customerToken, PlanYearPublishId, PlanYearDetailId));
        }

        public static List<T> Search<T>(string customerToken, Guid? PlanYearPublishId= null, Guid? PlanYearDetailId= null, string Creator= null, int? DelSign= null, DateTime? AddTime= null, DateTime? UpdateTime= null, string UpdatePerson= null, PageInfo pageInfo = null) where T : Model.PlanYearPublish, new()
        {
            // All filters, including nulls, are passed to the data layer unchanged.
            return dal.Search<T>(customerToken, PlanYearPublishId, PlanYearDetailId, Creator, DelSign, AddTime, UpdateTime, UpdatePerson, pageInfo);
        }

        public static bool InsertBatch(string customerToken, List<Guid> pydid_list, string sCurUserName)
        {
            return dal.InsertBatch(customerToken, pydid_list, sCurUserName);
        }

        public static bool CheckHasClassCode(string customerToken, List<Guid> pydid_list)
        {
            return dal.CheckHasClassCode(customerToken, pydid_list);
        }

        public static  List<Guid> GetPublishedIds(string customerToken, List<Guid> planYearDetailIds)
        {
            var ids = new List<Guid>();
            // A null or empty input list returns an empty list without querying the data layer.
            if(planYearDetailIds?.Count>0)
            {
                DataTable dtReturn = dal.GetPublishedIds(customerToken, planYearDetailIds);
                if (dtReturn?.Rows.Count > 0)
                {
                    // Each returned row's PlanYearDetailId column is read as a Guid; a null table
                    // or one with no rows leaves the list empty.
                    ids.AddRange(dtReturn.AsEnumerable().Select(m => m.Field<Guid>("PlanYearDetailId")));
                }
            }
            return ids;
        }
    }
}
