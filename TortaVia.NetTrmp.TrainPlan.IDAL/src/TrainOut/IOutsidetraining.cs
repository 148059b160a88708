/*
 * Declares data access for outside-training records, with create, update, delete and a typed
 * search. A separate query returns a DataTable for a training-time range. That query takes its
 * bounds as strings rather than DateTime, so any parsing of those strings happens in the
 * implementation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut
{
    /// <summary>
    /// 数据访问接口:Outsidetraining（外送培训）
    /// </summary>
    public interface IOutsidetraining
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.Outsidetraining model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.Outsidetraining model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// TrainDays is filtered as an int but TrainHours as a decimal, so fractional hours can be
        /// passed only for the hours filter.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, decimal? OtherCost, int? TrainDays, decimal? TrainHours, string ApplyType, decimal? ActualCost, int? DelSign, string ApplyId, DateTime? AddTime, DateTime? UpdateTime, Guid? TrainOutId, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOut.Outsidetraining, new();
        /// <summary>培训时间在区间内的外送培训</summary>
        DataTable GetOutsidetraining(string customerToken, string beginTrainingTime, string EndTrainingTime, int? DelSign, PageInfo pageInfo);
    }
}
