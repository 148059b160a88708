/*
 * Business layer for plan operation-log records that forwards add, update, delete and search calls
 * to the log data-access object. GetModel reads through the in-process cache under a key made of
 * the model type's full name and RecordId, and DeleteCache removes that same key. Add, Update and
 * Delete do not touch the cache; only DeleteCache removes an entry.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanLog;
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.Model.PlanLog;


namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanLog
{
    public static class Operate
    {
        /// <summary>
        /// Created once by the factory and shared by all static methods in this class.
        /// </summary>
        private static readonly IOperate dal = DALFactory.DataAccess.CreatDalInstace<IOperate>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanLog.Operate model)
        {
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanLog.Operate model)
        {
            return dal.Update(customerToken, model);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid RecordId)
        {
            return dal.Delete(customerToken, RecordId);
        }
        public static TortaVia.NetTrmp.TrainPlan.Model.PlanLog.Operate GetModel(string customerToken, Guid RecordId)
        {
            // Putting the type's full name in the key keeps these entries apart from entries of
            // other types cached for the same Guid.
            var key = $"{typeof(TortaVia.NetTrmp.TrainPlan.Model.PlanLog.Operate).FullName}-{RecordId}";
            // On a miss, the record is loaded by RecordId alone through Search, and the first
            // match is taken.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, (k) =>
                Search<TortaVia.NetTrmp.TrainPlan.Model.PlanLog.Operate>(customerToken, RecordId: RecordId)?.FirstOrDefault()
            );
        }
        public static void DeleteCache(string customerToken, Guid RecordId)
        {
            var key = $"{typeof(TortaVia.NetTrmp.TrainPlan.Model.PlanLog.Operate).FullName}-{RecordId}";
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        /// <summary>
        /// 查询记录 - 根据条件
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? RecordId = null, Guid? ProjId = null, int? ProjType = null, String Username = null, String Realname = null, String CompanyId = null, String CompanyName = null, String Content = null, String IP = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanLog.Operate, new()
        {
            // All arguments are passed straight through; null filters reach the data layer as
            // null.
            return dal.Search<T>(customerToken, RecordId, ProjId, ProjType, Username, Realname, CompanyId, CompanyName, Content, IP, pageInfo);
        }
    }
}
