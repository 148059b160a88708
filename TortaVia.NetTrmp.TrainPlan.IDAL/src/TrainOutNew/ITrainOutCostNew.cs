/*
 * Declares data access for cost rows that belong to a user entry through TrainOutEmpInfoId and are
 * classified by CostTypeId. It offers add, update and delete returning a bool, and a generic
 * search that returns typed rows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainOutNew
{
    /// <summary>
    /// 数据访问接口:TrainOutCostNew
    /// </summary>
    public interface ITrainOutCostNew
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutCostNew model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutCostNew model);
        bool Delete(string customerToken, Guid TrainOutCostId);
        /// <summary>
        /// Decimal? is the same type as decimal?, so Cost filters on an exact decimal value.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TrainOutCostId, Guid? TrainOutEmpInfoId, Guid? CostTypeId, Decimal? Cost, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutCostNew, new();
    }
}
