/*
 * Business layer for year-plan clear records, each tying a plan-year detail to a reason and an
 * audit state. Every static method passes its arguments to a data-access object built once by the
 * factory. Reads go through Search, GetModel takes its first result, and GetModelByCache keeps
 * that result in the in-process cache under customer token and clear id; Update and DeleteCache
 * remove that entry. The audit interface maps a project id and company to a cached record, and
 * GetClearedIds reduces a list of detail ids to those the data layer returns as cleared.
 */
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.Model;
using Customer = TortaVia.NetTrmp.Common.BLL.Customer;
using TortaVia.Cache;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using TortaVia.NetTrmp.Common.BLL;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear {
    /// <summary>
    /// 业务类(PlanYearClear)
    /// </summary>
    public class PlanYearClear : IAuditable {
        /// <summary>
        /// Built once for the type and shared by every static method and every instance.
        /// </summary>
        private static readonly IPlanYearClear dal = TrainPlan.DALFactory.DataAccess.CreatDalInstace<IPlanYearClear>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearClear model) {
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 修改一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearClear model) {
            // The entry is removed before the write, so the next GetModelByCache call reloads from
            // the data layer even if the update itself fails.
            DeleteCache(customerToken, model.PlanYearClearId);
            return dal.Update(customerToken, model);
        }
        /// <summary>
        /// 根据条件删除数据
        /// </summary>
        public static bool Delete(string customerToken, Guid? PlanYearClearId = null, Guid? planYearDetailId = null) {
            return dal.Delete(customerToken, PlanYearClearId, planYearDetailId);
        }
        /// <summary>
        /// 查询一个实体，根据条件
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearClear GetModel(string customerToken, Guid? PlanYearClearId = null, Guid? PlanYearDetailId = null) {
            //根据条件查询实体并返回
            return Search<TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearClear>(customerToken, PlanYearClearId, PlanYearDetailId)?.FirstOrDefault();
        }
        /// <summary>
        /// 清除缓存
        /// </summary>
        public static void DeleteCache(string customerToken, Guid PlanYearClearId) {
            // Must be built exactly as in GetModelByCache, or the removal misses the cached entry.
            var cachekey = $"PlanYearClearModel-{customerToken}-{PlanYearClearId}";
            NetTrmpEnvironment.InProcessCache.Remove(cachekey);
        }
        /// <summary>
        /// 查询一个实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearClear GetModelByCache(string customerToken, Guid PlanYearClearId, Guid? PlanYearDetailId = null) {
            //缓存的key
            var cachekey = $"PlanYearClearModel-{customerToken}-{PlanYearClearId}";
            // The key holds only the clear id, so PlanYearDetailId filters just the first load;
            // later calls for the same clear id get that cached record whatever detail id they
            // pass.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cachekey, key => {
                //根据条件查询实体并返回
                return GetModel(customerToken, PlanYearClearId, PlanYearDetailId);
            });
        }
        /// <summary>
        /// 分页查询
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? PlanYearClearId = null, Guid? PlanYearDetailId = null, string Reason = null, int? AuditState = null, string Creator = null, DateTime? AddTime = null, int? DelSign = null, DateTime? UpdateTime = null, string UpdatePerson = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearClear, new() {
            //根据条件查询分页数据并返回
            return dal.Search<T>(customerToken, PlanYearClearId, PlanYearDetailId, Reason, AuditState, Creator, AddTime, DelSign, UpdateTime, UpdatePerson, pageInfo);
        }

        #region 基于审核接口的重写

        /// <summary>
        /// (审核)通过审核接口获取实体信息
        /// </summary>
        public IAuditBase GetAuditModel(Guid proj_id, string projCompany) {
            // The company is turned into a customer token, and proj_id is used as the clear id for
            // the cached lookup.
            var cutomerToken = Customer.GetUserCustomerTokenByCompany(projCompany);
            return GetModelByCache(cutomerToken, proj_id);
        }

        /// <summary>
        /// (审核)通过审核接口进行后续处理
        /// </summary>
        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany) {
        }
        #endregion

        /// <summary>
        /// 获取已被移除的记录ID
        /// </summary>
        public static List<Guid> GetClearedIds(string customerToken, List<Guid> planYearDetailIds) {
            var list = new List<Guid>();
            // A null or empty list returns an empty result without calling the data layer.
            if (planYearDetailIds != null && planYearDetailIds.Count > 0) {
                var dt = dal.GetClearedIds(customerToken, planYearDetailIds);
                if (dt != null && dt.Rows.Count > 0) {
                    // Each returned row needs a non-null Guid column named PlanYearDetailId, since
                    // Field<Guid> throws on DBNull.
                    list.AddRange(dt.AsEnumerable().Select(m => m.Field<Guid>("PlanYearDetailId")));
                }
            }
            // Never null, so callers can test membership directly.
            return list;
        }
    }
}
