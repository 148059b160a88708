/*
 * Defines storage for Operate log records keyed by RecordId, with Add, Update, Delete and a
 * generic Search.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanLog
{
    /// <summary>
    /// 数据访问接口:Operate
    /// </summary>
    public interface IOperate
    {
        bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.PlanLog.Operate model);
        bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.PlanLog.Operate model);
        bool Delete(string customerToken,Guid RecordId);
        /// <summary>
        /// Every Search filter and pageInfo default to null, so a caller can pass only
        /// customerToken and name just the filters it needs as named arguments.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? RecordId = null, Guid? ProjId = null, int? ProjType = null, string Username = null, string Realname = null, string CompanyId = null, string CompanyName = null, string Content = null, string IP = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanLog.Operate, new();
    }
}
