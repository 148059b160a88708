/*
 * Business layer for summary company records, which hold the companies attached to a summary node.
 * Each call forwards to an ISummaryCompany data access object built by DALFactory and passes the
 * customerToken through. Single records can be read through an in-process cache keyed by customer
 * token and record id. Update and Delete evict that key so the next GetModelByCache reads from the
 * data layer again. GetCompaniesOfSummaryNode flattens a node's companies into one pipe-joined
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;
using TortaVia.NetTrmp.TrainPlan.IDAL.Summary;
using TortaVia.Cache;
using TortaVia.NetTrmp.TrainPlan.Model;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Summary
{
    /// <summary>
    /// 汇总单位业务集合，诸如业务增删改查
    /// </summary>
    public static class SummaryCompany
    {
        /// <summary>
        /// Created once when the class is first used and shared by every method.
        /// </summary>
        static readonly ISummaryCompany dal = DALFactory.DataAccess.CreatDalInstace<ISummaryCompany>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany model)
        {
            // Evicts the cached copy first, so a later GetModelByCache reloads the record instead
            // of serving the old one.
            DeleteCache(customerToken, model.SummaryCompanyId);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, System.Guid SummaryCompanyId)
        {
            DeleteCache(customerToken, SummaryCompanyId);
            return dal.Delete(customerToken, SummaryCompanyId);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany GetModel(string customerToken, System.Guid SummaryCompanyId)
        {
            // Searches by id only; returns the first match, or null when the search returns null
            // or an empty list.
            List<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany> ret = Search<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany>(customerToken, SummaryCompanyId);
            if (ret == null) return null;
            return ret.FirstOrDefault();
        }

        public static void DeleteCache(string customerToken, System.Guid SummaryCompanyId)
        {
            // The key format must match GetModelByCache exactly, or eviction misses the cached
            // entry; the customer token keeps each customer's entries apart.
            string key = string.Format("SummaryCompanyModel-{0}-{1}", customerToken, SummaryCompanyId);
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany GetModelByCache(string customerToken, System.Guid SummaryCompanyId)
        {
            string key = string.Format("SummaryCompanyModel-{0}-{1}", customerToken, SummaryCompanyId);
            // On a miss, the factory calls GetModel and its result is stored under the key;
            // DeleteCache removes the same key on Update and Delete.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany>(key, k => GetModel(customerToken, SummaryCompanyId));
        }
        /// <summary>
        /// 多条件搜索
        /// </summary>
        public static List<T> Search<T>(string customerToken, System.Guid? SummaryCompanyId = null, System.Guid? SummaryNodeId = null, string CompanyId = null, System.DateTime? AddTime = null, string Creator = null, System.DateTime? UpdateTime = null, string UpdatePerson = null, Int32? DelSign = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany, new()
        {
            return dal.Search<T>(customerToken, SummaryCompanyId, SummaryNodeId, CompanyId, AddTime, Creator, UpdateTime, UpdatePerson, DelSign, pageInfo);
        }


        /// <summary>
        /// 添加节点下的单位信息
        /// </summary>
        /// <param name="g_node_id"></param>
        /// <param name="Creator"></param>
        /// <param name="companies"></param>
        /// <returns></returns>
        public static bool AddCompaniesUnderNode(string customerToken, System.Guid g_node_id, string Creator, string[] companies)
        {
            // Passes the whole companies array to the data layer in one call for the node.
            return dal.AddCompaniesUnderNode(customerToken, g_node_id, Creator, companies);
        }

        /// <summary>
        /// 取得节点下的单位信息
        /// </summary>
        /// <param name="g_node_id"></param>
        /// <returns></returns>
        public static string GetCompaniesOfSummaryNode(string customerToken, System.Guid g_node_id)
        {
            // Fills only the SummaryNodeId criterion (the second optional argument); the other
            // criteria stay null.
            List<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany> items = Search<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany>(customerToken, null, g_node_id);
            if (items != null && items.Count > 0)
            {
                StringBuilder sbCompanies = new StringBuilder();
                foreach (TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany item in items)
                {
                    // Each id is followed by '|'; with companies A and B the builder holds "A|B|",
                    // and the trailing bar is cut below to give "A|B".
                    sbCompanies.AppendFormat("{0}|", item.CompanyId);
                }
                if (sbCompanies.Length > 0)
                {
                    sbCompanies.Remove(sbCompanies.Length - 1, 1);
                }
                return sbCompanies.ToString();
            }
            else
            {
                // No companies, or a null search result, yields an empty string rather than null.
                return string.Empty;
            }


        }





    }
}
