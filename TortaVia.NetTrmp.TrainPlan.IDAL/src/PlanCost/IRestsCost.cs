/*
 * Declares data access for RestsCost records: Add, Update, Delete by Id, a paged generic Search,
 * and a bulk AddList that returns one bool for the whole list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.PlanCost;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanCost
{
    /// <summary>
    /// 数据访问接口:RestsCost
    /// </summary>
    public interface IRestsCost
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.RestsCost model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.RestsCost model);
        bool Delete(string customerToken,Guid Id);
        /// <summary>
        /// Filters include CostTypeId, the per-item OneCost and Number, and the Year, ProjType and
        /// ProjId shared with the other PlanCost searches.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? Id, int? Year, int? ProjType, Guid? ProjId, Guid? CostTypeId, decimal? OneCost, int? Number, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanCost.RestsCost, new();
        bool AddList(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.RestsCost> restsCosts);
    }
}
