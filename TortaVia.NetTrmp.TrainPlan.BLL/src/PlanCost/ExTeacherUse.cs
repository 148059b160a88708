/*
 * Passes create, read, update, delete and bulk-insert calls for external teacher use records
 * through to a data-access object, and keeps one in-process cache entry per record. Update and
 * Delete drop the cached entry before they write. GetModel reads a single record through Search.
 * GetModelByCache fills the cache by calling GetModel under a key built from the record Id.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanCost;
using TortaVia.NetTrmp.TrainPlan.Model.PlanCost;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Enums;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanCost.Message;
using System.Linq;
using TortaVia.NetTrmp;
using TortaVia.Cache;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanCost
{
    public static class ExTeacherUse
    {
        /// <summary>
        /// Created by the factory when the type initializes, and shared by every call in this
        /// class.
        /// </summary>
        private static readonly IExTeacherUse dal = DataAccess.CreatDalInstace<IExTeacherUse>();
       

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, Model.PlanCost.ExTeacherUse model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, Model.PlanCost.ExTeacherUse model)
        {
            // The cache entry is removed before the write and whatever its outcome, so even a
            // failed update makes the next cached read reload.
            DeleteCache(customerToken, model.Id);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid Id)
        {
            DeleteCache(customerToken, Id);
            return dal.Delete(customerToken, Id);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        public static Model.PlanCost.ExTeacherUse GetModel(string customerToken, Guid Id, int? Year = null, int? ProjType = null, Guid? ProjId = null)
        {

            // Search filters on Id plus any optional values given. The null-conditional yields
            // null for a null list, and FirstOrDefault yields null when nothing matches.
            return Search<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.ExTeacherUse>(customerToken, Id, Year, ProjType, ProjId)?.FirstOrDefault();
        }

        public static void DeleteCache(string customerToken, Guid Id)
        {
            // This key text must stay identical to the one in GetModelByCache, or removals miss
            // the entry. customerToken is not part of it.
            string cacheKey = $"ExTeacherUseModel-{Id}";
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }

        public static Model.PlanCost.ExTeacherUse GetModelByCache(string customerToken, Guid Id, int? Year = null, int? ProjType = null, Guid? ProjId = null)
        {
            // Year, ProjType and ProjId are not in the key; they only shape the GetModel query run
            // by the factory. Two calls with the same Id therefore share one key whatever filters
            // they pass.
            string cacheKey = $"ExTeacherUseModel-{Id}";
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken, Id, Year, ProjType, ProjId));
        }


        /// <summary>
        /// 查询数据
        /// </summary>
        /// <typeparam name="T">查询类型</typeparam>
        public static List<T> Search<T>(string customerToken, Guid? Id = null, int? Year = null, int? ProjType = null, Guid? ProjId = null, Guid? TeacherId = null, string TeacherName = null, string CompanyId = null, DateTime? TrainTimeB = null, DateTime? TrainTimeE = null, decimal? ClassHour = null, decimal? ClassCost = null, Int32? PayType = null, Int32? IsCopy = null, Int32? AuditState = null, string Remark = null, Int32? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanCost.ExTeacherUse, new()
        {
            // Arguments go by position, so their order must match the data-access Search
            // parameters exactly.
            return dal.Search<T>(customerToken, Id, Year, ProjType, ProjId, TeacherId, TeacherName, CompanyId, TrainTimeB, TrainTimeE, ClassHour, ClassCost, PayType, IsCopy, AuditState, Remark, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }

        /// <summary>
        /// 批量插入
        /// </summary>
        public static bool AddList(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.ExTeacherUse> exTeacherUses)
        {
            // Performs no cache work. CopyPlanCost in Helper uses this to insert copied records.
            return dal.AddList(customerToken, exTeacherUses);
        }
    }
}
