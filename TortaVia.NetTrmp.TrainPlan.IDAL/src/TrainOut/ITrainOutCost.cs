/*
 * Declares data access for outside-training cost detail rows keyed by TrainOutCostId and linked to
 * an employee entry. It covers an existence check, create, update, delete and a typed search, plus
 * a per-employee total query. That total is returned as an int, although each Cost is filtered as
 * a decimal.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut
{
    /// <summary>
    /// 数据访问接口:TrainOutCost（外训费用明细）
    /// </summary>
    public interface ITrainOutCost
    {
        bool Exists(string customerToken, Guid TrainOutCostId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCost model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCost model);
        bool Delete(string customerToken, Guid TrainOutCostId);
        /// <summary>
        /// Rows can be narrowed by employee entry and cost type, so a caller can list one person's
        /// costs of a single type.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TrainOutCostId, Guid? TrainOutEmpInfoId, Guid? CostTypeId, decimal? Cost, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCost, new();
        /// <summary>外训人员的实际费用合计</summary>
        int GetRealCost(string customerToken, string Username, Guid TrainOutEmpInfoId);
    }
}
