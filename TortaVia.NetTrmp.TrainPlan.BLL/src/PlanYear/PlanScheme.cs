/*
 * Business layer for training schemes. Add, update, delete and search go to a data-access object,
 * and a single scheme can also be read through an in-process cache keyed by customer token and
 * scheme id. Update and Delete drop that cache entry before writing, so the next cached read loads
 * from the data layer again. As an IAuditable, it gives the audit module the scheme for a project
 * id, read through the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using Customer = TortaVia.NetTrmp.Common.BLL.Customer;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.BLL;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    /// <summary>
    /// 培训方案 业务层
    /// </summary>
    public class PlanScheme : IAuditable
    {
        private static readonly IPlanScheme dal = DataAccess.CreatDalInstace<IPlanScheme>();

        public static bool Add(string customerToken, Model.PlanYear.PlanScheme model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, Model.PlanYear.PlanScheme model)
        {
            // The entry is removed before the write, whether or not the write then succeeds.
            DeleteCache(customerToken, model.PlanSchemeId);
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid PlanSchemeId)
        {
            DeleteCache(customerToken, PlanSchemeId);
            return dal.Delete(customerToken, PlanSchemeId);
        }

        public static Model.PlanYear.PlanScheme GetModel(string customerToken, Guid PlanSchemeId, Guid? LevelPlanId = null, string MoudleCode = null, int? YearInfo = null, string CompanyID = null)
        {
            // Null when Search returns null or finds no match.
            return Search<Model.PlanYear.PlanScheme>(customerToken, PlanSchemeId, LevelPlanId: LevelPlanId, MoudleCode: MoudleCode, YearInfo: YearInfo, CompanyID: CompanyID)?.FirstOrDefault();
        }

        public static void DeleteCache(string customerToken, Guid PlanSchemeId)
        {
            // Must build the same key as GetModelByCache, or the removal misses the cached entry.
            string key = String.Format("PlanSchemeModel-{0}-{1}", customerToken, PlanSchemeId);
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        public static Model.PlanYear.PlanScheme GetModelByCache(string customerToken, Guid PlanSchemeId, Guid? LevelPlanId = null, string MoudleCode = null, int? YearInfo = null, string CompanyID = null)
        {
            // Only token and id form the key. The filters passed by whichever call first fills an
            // entry decide what later calls with other filters get back.
            string key = String.Format("PlanSchemeModel-{0}-{1}", customerToken, PlanSchemeId);
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, (p) =>
            {
                return GetModel(customerToken, PlanSchemeId, LevelPlanId: LevelPlanId, MoudleCode: MoudleCode, YearInfo: YearInfo, CompanyID: CompanyID);
            });
        }

        public static List<T> Search<T>(string customerToken, Guid? PlanSchemeId = null, Guid? LevelFlowId = null, Guid? LevelPlanId = null, 
                                        string LevelPlan = null, string MoudleCode = null, int? YearInfo = null, string CompanyID = null, 
                                        int? AuditState = null, string Creator = null, DateTime? AddTime = null, int? DelSign = null, 
                                        DateTime? UpdateTime = null, string UpdatePerson = null, 
                                        PageInfo pageInfo = null) where T : Model.PlanYear.PlanScheme, new()
        {
            return dal.Search<T>(customerToken, PlanSchemeId, LevelFlowId, LevelPlanId,
                                  LevelPlan, MoudleCode, YearInfo, CompanyID,
                                  AuditState, Creator, AddTime, DelSign,
                                  UpdateTime, UpdatePerson, pageInfo);
        }

        public IAuditBase GetAuditModel(Guid proj_id, string projCompany)
        {
            string customerToken = Customer.GetUserCustomerTokenByCompany(projCompany);
            // The token comes from Customer.GetUserCustomerTokenByCompany, and no filter besides
            // the id is passed.
            return GetModelByCache(customerToken, proj_id);
        }

        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            
        }
    }
}
