/*
 * Business layer for summary managers, the users assigned to a summary level for given companies.
 * Most methods forward to an ISummaryManager data access object. Single records follow the shared
 * cache pattern: GetModelByCache fills SummaryManagerModel-{token}-{id} from GetModel, and Update
 * and Delete remove that key before writing. The remaining queries ask the data layer which
 * employees manage a level for a company and whether one user manages a level, and one call
 * records an employee's company range.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;
using TortaVia.NetTrmp.TrainPlan.IDAL.Summary;
using TortaVia.Cache;
using TortaVia.NetTrmp.TrainPlan.Model;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Summary
{
    /// <summary>
    /// 汇总集合，诸如业务增删改查
    /// </summary>
    public static class SummaryManager
    {
        /// <summary>
        /// Built once by DALFactory and shared by all calls.
        /// </summary>
        static readonly ISummaryManager dal = DALFactory.DataAccess.CreatDalInstace<ISummaryManager>();
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryManager model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryManager model)
        {
            // Removes the cached copy before the write, so GetModelByCache reloads the record
            // afterwards.
            DeleteCache(customerToken, model.SummaryManagerId);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, System.Guid SummaryManagerId)
        {
            DeleteCache(customerToken, SummaryManagerId);
            return dal.Delete(customerToken, SummaryManagerId);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryManager GetModel(string customerToken, System.Guid SummaryManagerId)
        {
            // Search by id only; returns the first hit, or null when the search returns null.
            List<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryManager> ret = Search<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryManager>(customerToken, SummaryManagerId );
            if (ret == null) return null;
            return ret.FirstOrDefault();
        }

        public static void DeleteCache(string customerToken, System.Guid SummaryManagerId)
        {
            // Must match the key built in GetModelByCache, or the eviction misses.
            string key = string.Format("SummaryManagerModel-{0}-{1}", customerToken, SummaryManagerId);
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryManager GetModelByCache(string customerToken, System.Guid SummaryManagerId)
        {
            string key = string.Format("SummaryManagerModel-{0}-{1}", customerToken, SummaryManagerId);
            // On a cache miss, GetModel loads the record and the cache stores it under the key.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryManager>(key, k => GetModel(customerToken, SummaryManagerId));
        }
        /// <summary>
        /// 多条件搜索
        /// </summary>
        public static List<T> Search<T>(string customerToken, System.Guid? SummaryManagerId = null, System.Guid? SummaryLevelId = null
            , string Username = null, string CompanyId = null
            , System.DateTime? AddTime = null, string Creator = null, System.DateTime? UpdateTime = null, string UpdatePerson = null
            , Int32? DelSign = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryManager, new()
        {
            // Criteria are passed on positionally in the declared order; null leaves a criterion
            // out.
            return dal.Search<T>(customerToken, SummaryManagerId, SummaryLevelId, Username, CompanyId, AddTime, Creator, UpdateTime, UpdatePerson, DelSign, pageInfo);
        }


        /// <summary>
        /// 取得审核级别下的管理者Emp_id
        /// </summary>
        /// <param name="gSummary_node_id"></param>
        /// <param name="gLeveltype_id"></param>
        /// <param name="sCompany_id"></param>
        /// <returns></returns>
        public static DataTable GetEmpIDs(string customerToken, System.Guid gSummary_node_id, System.Guid gLeveltype_id, string sCompany_id)
        {
            // Identifies the level by node id and level type id rather than by level id, and
            // narrows the result by company; the table comes straight from the data layer.
            return dal.GetEmpIDs(customerToken, gSummary_node_id, gLeveltype_id, sCompany_id);
        }

        /// <summary>
        /// 查找特定用户是否作为某个 级别的管理者
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="summary_level_id"></param>
        /// <param name="emp_id"></param>
        /// <returns></returns>

        public static bool HasManager(string customerToken, Guid summary_level_id, string emp_id)
        {
            // Checks one employee against one level id through the data layer.
            return dal.HasManager(customerToken, summary_level_id, emp_id);
        }
        public static bool AddEmpRange(string customerToken, Guid summary_level_id, string emp_id, string companies)
        {
            // The companies value is passed to the data layer unchanged as a single string.
            return dal.AddEmpRange(customerToken, summary_level_id, emp_id, companies);
        }
    }
}
