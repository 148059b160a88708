/*
 * Business layer for summary levels, the audit levels set up under a summary node. Methods forward
 * to an ISummaryLevel data access object and use the same in-process cache scheme as the other
 * summary classes. GetModelByCache fills the key SummaryLevelModel-{token}-{id} from GetModel, and
 * Update and both Delete overloads evict it first. A level can be found by its own id or by the
 * pair of node id and level type id; the pair-based methods resolve it through Search or
 * dal.GetId. GetAuditTypeID reads the audit type from the first level found for a node and level
 * type.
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
    /// 汇总级别（流程节点中具体汇总层次）
    /// </summary>
    public static class SummaryLevel
    {
        /// <summary>
        /// Single data access instance from DALFactory, shared by every method here.
        /// </summary>
        static readonly ISummaryLevel dal = DALFactory.DataAccess.CreatDalInstace<ISummaryLevel>();
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel model)
        {
            // Eviction comes before the write, so the next cached read goes back to the data
            // layer.
            DeleteCache(customerToken, model.SummaryLevelId);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        ///  删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, System.Guid SummaryLevelId)
        {
            DeleteCache(customerToken, SummaryLevelId);
            return dal.Delete(customerToken, SummaryLevelId);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel GetModel(string customerToken, System.Guid SummaryLevelId)
        {
            // Id-only search; returns the first hit, or null when the search itself returns null.
            List<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel> ret = Search<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel>(customerToken, SummaryLevelId);
            if (ret == null) return null;
            return ret.FirstOrDefault();
        }

        /// <summary>
        /// 根据节点和级别，获取级别信息
        /// </summary>
        /// <param name="levelFlowId"></param>
        /// <param name="levelPlanId"></param>
        /// <returns></returns>
        public static TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel GetModel(string customerToken, System.Guid levelFlowId, System.Guid levelPlanId)
        {
            // The arguments are positional: levelFlowId fills SummaryNodeId and levelPlanId fills
            // LevelTypeId, so the lookup is by node and level type and returns the first match or
            // null.
            List<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel> ret = Search<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel>(customerToken, null, levelFlowId, levelPlanId);
            if (ret == null) return null;
            return ret.FirstOrDefault();
        }

        public static void DeleteCache(string customerToken, System.Guid SummaryLevelId)
        {
            // Must stay identical to the key built in GetModelByCache, or the cached entry is not
            // removed.
            string key = string.Format("SummaryLevelModel-{0}-{1}", customerToken, SummaryLevelId);
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel GetModelByCache(string customerToken, System.Guid SummaryLevelId)
        {
            string key = string.Format("SummaryLevelModel-{0}-{1}", customerToken, SummaryLevelId);
            // GetModel supplies the value only when the key is not already cached.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel>(key, k => GetModel(customerToken, SummaryLevelId));
        }
        /// <summary>
        /// 多条件搜索
        /// </summary>
        public static List<T> Search<T>(string customerToken, System.Guid? SummaryLevelId = null, System.Guid? SummaryNodeId = null
            , System.Guid? LevelTypeId = null, string Remark = null, System.Guid? AuditTypeId = null, System.DateTime? AddTime = null, string Creator = null, System.DateTime? UpdateTime = null, string UpdatePerson = null
            , Int32? DelSign = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel, new()
        {
            // Forwards every criterion to the data layer in the same order; a null argument means
            // that criterion is not given.
            return dal.Search<T>(customerToken, SummaryLevelId, SummaryNodeId, LevelTypeId, Remark, AuditTypeId, AddTime, Creator, UpdateTime, UpdatePerson, DelSign, pageInfo);
        }

        /// <summary>
        /// 根据节点和级别，删除级别信息
        /// </summary>
        /// <param name="g_node_id"></param>
        /// <param name="g_level_id"></param>
        /// <returns></returns>
        public static bool Delete(string customerToken, System.Guid g_node_id, System.Guid g_level_id)
        {
            //先获取级别ID
            System.Guid g_id = dal.GetId(customerToken, g_node_id, g_level_id);

            // Deletes by the looked-up id and clears the cache entry for it, like the
            // single-id Delete.
            DeleteCache(customerToken, g_id);
            return dal.Delete(customerToken, g_id);
        }

        /// <summary>
        /// Maps a node id and a level type id to the level's own id, without touching the cache.
        /// </summary>
        public static System.Guid GetId(string customerToken, System.Guid g_node_id, System.Guid g_level_id)
        {
            return dal.GetId(customerToken, g_node_id, g_level_id);
        }

        public static DataTable GetManagers(string customerToken, System.Guid g_node_id, System.Guid g_level_id)
        {
            // Returns the data layer's table unchanged; its columns are defined there.
            return dal.GetManagers(customerToken, g_node_id, g_level_id);
        }

        /// <summary>
        /// 判断级别编码是否存在
        /// </summary>
        /// <param name="summary_node_id">汇总节点ID</param>
        /// <param name="level_id">级别ID</param>
        /// <returns></returns>
        public static bool Exists(string customerToken, System.Guid summary_node_id, System.Guid level_id)
        {
            // Checks by the pair of node id and level id rather than by the level's own id.
            return dal.Exists(customerToken, summary_node_id, level_id);
        }

        /// <summary>
        /// 获取申请节点的审核级别信息
        /// </summary>
        /// <param name="summary_node_id">节点信息</param>
        /// <returns></returns>
        public static DataTable GetLevelAuditInfoOfSummaryNode(string customerToken, System.Guid summary_node_id)
        {
            return dal.GetLevelAuditInfoOfSummaryNode(customerToken, summary_node_id);
        }

        /// <summary>
        /// 更新审核级别审核方式
        /// </summary>
        /// <param name="g_summary_level_id"></param>
        /// <param name="g_audit_type_id"></param>
        /// <returns></returns>
        public static bool UpdateAuditTypeOfSummaryLevel(string customerToken, System.Guid g_summary_level_id, System.Guid g_audit_type_id)
        {
            // Writes the audit type directly through the data layer without calling DeleteCache,
            // so any cached copy of this level is left as it is.
            return dal.UpdateAuditTypeOfSummaryLevel(customerToken, g_summary_level_id, g_audit_type_id);
        }

        /// <summary>
        /// 取得节点的审核方式标识Guid
        /// </summary>
        /// <param name="gCurNodeID"></param>
        /// <param name="gLevelTypeID"></param>
        /// <returns></returns>
        public static System.Guid GetAuditTypeID(string customerToken, System.Guid gCurNodeID, System.Guid gLevelTypeID)
        {
            // Searches by SummaryNodeId = gCurNodeID and LevelTypeId = gLevelTypeID; with several
            // matches, only the first counts.
            List<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel> result = SummaryLevel.Search<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel>(customerToken, null, gCurNodeID, gLevelTypeID);
            if (result.Count > 0)
            {
                // A level with no audit type set gives Guid.Empty through GetValueOrDefault, the
                // same value returned when no level is found, so callers cannot tell the two cases
                // apart.
                return result[0].AuditTypeId.GetValueOrDefault();
            }
            else
            {
                return System.Guid.Empty;
            }
        }
    }
}
