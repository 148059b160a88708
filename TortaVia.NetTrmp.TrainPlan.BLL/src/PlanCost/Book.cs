/*
 * Wraps the book data-access object with business rules for plan-cost book records, keyed by
 * MaterialId. Writes go to the data layer, and only when it reports a change do they raise
 * ClassHourOrCostChangeEvent.OnChange with the record's Year, ProjType and ProjId. Update and
 * Delete also drop the in-process cache entry that GetModelByCache fills under the key
 * BookModel-{MaterialId}, so a later cached read goes back to Search. Lookups by id all go through
 * Search into the data layer.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanCost.Message;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanCost;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanCost
{
    public static class Book
    {
        /// <summary>
        /// Created once by the factory and shared by every static method in this class.
        /// </summary>
        private static readonly IBook dal = DALFactory.DataAccess.CreatDalInstace<IBook>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Book model)
        {
            var changed = dal.Add(customerToken, model);
            if (changed)
            {
                // Add raises the change event but removes no cache entry.
                ClassHourOrCostChangeEvent.OnChange(customerToken, model.Year, model.ProjType, model.ProjId);
            }
            return changed;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Book model)
        {
            var changed = dal.Update(customerToken, model);
            if (changed)
            {
                // The cache entry is removed only after a successful write; a failed update leaves
                // any cached copy in place.
                DeleteCache(model.MaterialId);
                ClassHourOrCostChangeEvent.OnChange(customerToken, model.Year, model.ProjType, model.ProjId);
            }
            return changed;
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid MaterialId)
        {
            // The record is read before deletion because its Year, ProjType and ProjId are still
            // needed for the change event afterwards.
            var model = GetModel(customerToken, MaterialId);
            // The cache entry is removed before the delete runs and whether or not the delete
            // succeeds.
            DeleteCache(MaterialId);
            var changed = dal.Delete(customerToken, MaterialId);
            // If the record was not found beforehand, a successful delete raises no event.
            if (changed && model != null)
            {
                ClassHourOrCostChangeEvent.OnChange(customerToken, model.Year, model.ProjType, model.ProjId);
            }
            return changed;
        }
        public static TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Book GetModel(string customerToken, Guid MaterialId, int? Year = null, int? ProjType = null, Guid? ProjId = null)
        {
            // Search may return null, so ?. yields null instead of throwing; when several rows
            // match, the first one is returned.
            return Search<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Book>(customerToken,
                                            MaterialId: MaterialId,
                                            Year: Year,
                                            ProjType: ProjType,
                                            ProjId: ProjId)?.FirstOrDefault();
        }
        public static void DeleteCache(Guid MaterialId)
        {
            var key = $"BookModel-{MaterialId}";
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }
        public static TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Book GetModelByCache(string customerToken, Guid MaterialId, int? Year = null, int? ProjType = null, Guid? ProjId = null)
        {
            // The key holds only MaterialId, so Year, ProjType and ProjId filter only the load on
            // a cache miss; an entry already cached is returned whatever they are.
            var key = $"BookModel-{MaterialId}";
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, (k) =>
                  GetModel(customerToken, MaterialId, Year, ProjType, ProjId)
            );
        }


        /// <summary>
        /// 查询记录 - 根据条件
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? MaterialId = null, int? Year = null, int? ProjType = null, Guid? ProjId = null, String Press = null, String Name = null, decimal? Cost = null, int? Number = null, String Remark = null, int? DeleteSign = null, String Creator = null, DateTime? CreateTime = null, String UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Book, new()
        {
            // Every filter is passed through unchanged, nulls included; how nulls and pageInfo are
            // applied is decided by the data layer.
            return dal.Search<T>(customerToken, MaterialId, Year, ProjType, ProjId, Press, Name, Cost, Number, Remark, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }

        /// <summary>
        /// 批量增加数据
        /// </summary>
        public static bool AddList(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Book> books)
        {
            // The bulk insert raises no change event and touches no cache entry.
            return dal.AddList(customerToken, books);
        }
    }
}
