/*
 * Business logic for year resolve records keyed by PlanResolveId and an optional PlanDetailId,
 * forwarding to one data access object. GetModelByCache caches lookups in the in-process cache
 * under PlanResolveId, plus PlanDetailId when given. Update and Delete read the row first, write,
 * and then remove both the ID-only key and the ID-plus-detail key of that row. The remaining
 * methods pass straight through for counts, resolve data typed as PlanDetail, the CheckAutomatic
 * table and an order number.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.YearResolve;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.YearResolve;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.YearResolve
{
    public static class YearResolve
    {
        /// <summary>
        /// One shared instance, created at class initialisation.
        /// </summary>
        private static readonly IYearResolve dal = DataAccess.CreatDalInstace<IYearResolve>();

        /// <summary>
        /// PlanDetailId is optional and forwarded as given, null included.
        /// </summary>
        public static bool Exists(string customerToken,Guid PlanResolveId,Guid? PlanDetailId = null)
        {
            return dal.Exists(customerToken,PlanResolveId,PlanDetailId);
        }
        public static bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolve model)
        {
                 
            // No cache entry is removed on add.
            return dal.Add(customerToken,model);
        }
        public static bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolve model)
        {
            // The row is read first, so that its GetModelByCache entries, by PlanResolveId alone
            // and with its former PlanDetailId, are removed after the write.
            var row = GetModel(customerToken, model.PlanResolveId);
            // The write sits between the read and the cache removal, so the removal follows the
            // new data.
            bool result = dal.Update(customerToken,model);
            // For example, this removes YearResolveModel-{PlanResolveId}, the key GetModelByCache
            // builds when no PlanDetailId is given.
            NetTrmpEnvironment.InProcessCache.Remove("YearResolveModel-" + model.PlanResolveId);
            if (row != null) NetTrmpEnvironment.InProcessCache.Remove("YearResolveModel-" + row.PlanResolveId + "-" + row.PlanDetailId);
            return result;
        }
        public static bool Delete(string customerToken,Guid PlanResolveId,Guid? PlanDetailId = null)
        {
            // As in Update, both GetModelByCache entries of the row are removed after the delete.
            var row = GetModel(customerToken, PlanResolveId, PlanDetailId);
            // When PlanDetailId is null, row is the first Search result for PlanResolveId alone,
            // and only that row's detail key is removed besides the ID-only key.
            bool result = dal.Delete(customerToken,PlanResolveId,PlanDetailId);
            NetTrmpEnvironment.InProcessCache.Remove("YearResolveModel-" + PlanResolveId);
            if (row != null) NetTrmpEnvironment.InProcessCache.Remove("YearResolveModel-" + row.PlanResolveId + "-" + row.PlanDetailId);
            return result;
        }
        /// <summary>
        /// Both IDs are optional; with both null, Search gets no ID filter and the first record it
        /// returns is used. Returns null for an empty list.
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolve GetModel(string customerToken,Guid? PlanResolveId =null,Guid? PlanDetailId = null)
        {
            List<TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolve> list = Search<TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolve>(customerToken,PlanResolveId, PlanDetailId);
            if (list.Count > 0)
                return list[0];
            else
                return null;
        }
        /// <summary>
        /// Keys look like YearResolveModel-{PlanResolveId} or
        /// YearResolveModel-{PlanResolveId}-{PlanDetailId}, matching the two removals in Update and
        /// Delete.
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolve GetModelByCache(string customerToken,Guid PlanResolveId,Guid? PlanDetailId = null)
        {            
            // The key includes PlanDetailId when given, so each detail ID has its own cached result.
            string cacheKey = "YearResolveModel-" + PlanResolveId + (PlanDetailId.HasValue ? "-" + PlanDetailId.Value : "");
            // customerToken is captured by the lambda but is not part of the key, so every token
            // shares the entry.
            return TortaVia.Cache.ICacheExtend.GetOrAddCache(NetTrmpEnvironment.InProcessCache, cacheKey, c =>  GetModel(customerToken, PlanResolveId,PlanDetailId)) ;
        }

        /// <summary>
        /// Arguments are forwarded in declared order; the parameter names are kept as the data
        /// layer expects them.
        /// </summary>
        public static List<T> Search<T>(string customerToken,Guid? PlanResolveId =null, Guid? PlanDetailId =null, string Creator =null, DateTime? AddTime =null, DateTime? UpdateTime =null, string UpdatePerson =null, int? DelSign =null, string ChanrgerId =null, PageInfo pageInfo =null)  where T:TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolve,new()
        {
            return dal.Search<T>( customerToken, PlanResolveId, PlanDetailId, Creator, AddTime, UpdateTime, UpdatePerson, DelSign, ChanrgerId, pageInfo);
        }

        /// <summary>
        /// Count for one PlanDetailId, taken directly from the data layer without caching.
        /// </summary>
        public static int GetResolveCount(string customerToken, Guid PlanDetailId)
        {
            return dal.GetResolveCount(customerToken,PlanDetailId);
        }

      

        /// <summary>
        /// T is bound to PlanDetail rather than YearResolve; all eleven filters are forwarded
        /// unchanged.
        /// </summary>
        public static List<T> GetResolveData<T>(string customerToken, Guid? PlanDetailId =null, Guid? LevelPlanId = null, string MoudleCode = null, int? YearInfo= null, int? AuditState = null, int? PlanType = null, string TrainType = null, string SearchText = null, string CompanyID = null, Guid? SrcId=null ) where T : PlanDetail, new()
        {
            return dal.GetResolveData<T>(customerToken,PlanDetailId,LevelPlanId,MoudleCode,YearInfo,AuditState,PlanType,TrainType,SearchText,CompanyID,SrcId);
        }

        /// <summary>
        /// The PlanDetailId array and CountTerm go to the data layer as given, and its DataTable is
        /// returned.
        /// </summary>
        public static DataTable CheckAutomatic(string customerToken, string[] PlanDetailId,int CountTerm)
        {
            return dal.CheckAutomatic(customerToken, PlanDetailId, CountTerm);
        }

        /// <summary>
        /// Nullable result from the data layer, returned as is.
        /// </summary>
        public static int? GetResolveOrderNumber(string customerToken) 
        {
            return dal.GetResolveOrderNumber(customerToken);
        }



    }
}
