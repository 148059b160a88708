/*
 * Business layer for summary nodes, the steps of a summary flow that are linked in order through
 * NextSummaryNodeId within a module. CRUD and single-record cache handling follow the same pattern
 * as the other summary classes, with the key SummaryNodeModel-{token}-{id}. OrderedSummaryNode
 * also uses Search to load a module's node chain. GetNodesByCompany wraps the data layer's
 * company-specific nodes in an OrderedSummaryNode so they come back in chain order.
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
    /// 汇总节点集合，诸如业务增删改查
    /// </summary>
    public static class SummaryNode
    {
        /// <summary>
        /// Shared data access instance created once by DALFactory.
        /// </summary>
        static readonly ISummaryNode dal = DALFactory.DataAccess.CreatDalInstace<ISummaryNode>();
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode model)
        {
            // Evicts the cached node before the update, so the next cached read reloads it.
            DeleteCache(customerToken, model.SummaryNodeId);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, System.Guid SummaryNodeId)
        {
            DeleteCache(customerToken, SummaryNodeId);
            return dal.Delete(customerToken, SummaryNodeId);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode GetModel(string customerToken, System.Guid SummaryNodeId)
        {
            // Id-only search; returns the first hit, or null when the search returns null.
            List<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode> ret = Search<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode>(customerToken, SummaryNodeId );
            if (ret == null) return null;
            return ret.FirstOrDefault();
        }

        public static void DeleteCache(string customerToken, System.Guid SummaryNodeId)
        {
            // The key format must match GetModelByCache for the eviction to take effect.
            string key = string.Format("SummaryNodeModel-{0}-{1}", customerToken, SummaryNodeId);
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode GetModelByCache(string customerToken, System.Guid SummaryNodeId)
        {
            string key = string.Format("SummaryNodeModel-{0}-{1}", customerToken, SummaryNodeId);
            // GetModel runs only when the key is absent, and its result is cached under the key.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode>(key, k => GetModel(customerToken, SummaryNodeId));
        }

        /// <summary>
        /// Criteria are positional: OrderedSummaryNode passes module_code in the MoudleCode slot
        /// and 0 in the DelSign slot, so reordering these parameters would change what those calls
        /// filter on.
        /// </summary>
        public static List<T> Search<T>(string customerToken, System.Guid? SummaryNodeId = null, string SummaryNodeName = null
            , System.Guid? NextSummaryNodeId = null, Int32? IsHead = null, Int32? MoudleCode = null
            , System.DateTime? AddTime = null, string Creator = null, System.DateTime? UpdateTime = null, string UpdatePerson = null
            , Int32? DelSign = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode, new()
        {
            return dal.Search<T>(customerToken, SummaryNodeId, SummaryNodeName, NextSummaryNodeId, IsHead, MoudleCode, AddTime, Creator, UpdateTime, UpdatePerson, DelSign, pageInfo);
        }



        /// <summary>
        /// 兼容在途汇总：按序获取当前计划单位所涉及的审核节点，用于计划汇总审核
        /// </summary>
        /// <param name="module_code"></param>
        /// <param name="company_id"></param>
        /// <returns>有序汇总节点</returns>
        public static OrderedSummaryNode GetNodesByCompany(string customerToken, int module_code, string company_id)
        {
            // The data layer returns the nodes that involve the company. OrderedSummaryNode then
            // loads the module's whole chain and keeps those nodes in chain order, so OrderedNodes
            // is null when, for example, the module has no head node.
            return new OrderedSummaryNode(customerToken, module_code,
                dal.GetNodesByCompany<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode>(customerToken, module_code, company_id)
                );


        }


        public static string GetCurNodeNearestCompanyID(string customerToken, string sCurCompanyID, Guid gNodeID)
        {
            // Forwards the current company id and node id unchanged to the data layer.
            return dal.GetCurNodeNearestCompanyID(customerToken, sCurCompanyID, gNodeID);
        }

        /// <summary>
        /// 获取所有可管理的节点信息（根据当前用户的级别管理权限）
        /// </summary>
        /// <param name="sCurUsername"></param>
        /// <param name="iModuleTypeForLike"></param>
        /// <returns></returns>
        public static DataTable GetAllMySummaryNodeInfo(string customerToken, string sCurUsername, int iModuleTypeForLike)
        {
            // Integer division drops the last two digits before the data layer sees the value:
            // 1203 becomes 12, and any value below 100 becomes 0.
            return dal.GetAllMySummaryNodeInfo(customerToken, sCurUsername, iModuleTypeForLike / 100);
        }

        /// <summary>
        /// 获取节点的前序节点信息
        /// </summary>
        /// <param name="summaryNodeId"></param>
        /// <param name="levelTypeId"></param>
        /// <param name="moudleCode"></param>
        /// <returns></returns>
        public static DataTable GetPrevSummaryNodeInfo(string customerToken, System.Guid summaryNodeId, System.Guid levelTypeId, int moudleCode)
        {
            // All three values go to the data layer unchanged, and its table is returned as is.
            return dal.GetPrevSummaryNodeInfo(customerToken, summaryNodeId, levelTypeId, moudleCode);
        }



    }
}
