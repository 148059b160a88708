/*
 * Declares the data-access contract for ForecastName records: add, update, delete and a paged
 * generic search. Each method takes customerToken as its first argument and reports success of a
 * write as a bool.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Certificate.Prediction;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Certificate.Prediction
{
    /// <summary>
    /// 数据访问接口:ForecastName
    /// </summary>
    public interface IForecastName
    {
        bool Add(string customerToken,Model.Certificate.Prediction.ForecastName model);
        bool Update(string customerToken,Model.Certificate.Prediction.ForecastName model);
        bool Delete(string customerToken,Guid ID);
        /// <summary>
        /// The filters are positional and several neighbours share a type, so moving a DateTime? or
        /// string parameter still compiles but silently shifts callers' values. The new()
        /// constraint lets an implementation create T itself.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, string Name, int? Number, Guid? Type, DateTime? EndTime, DateTime? StartTme, string LeadShift, string Teacher, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign,PageInfo pageInfo) where T : Model.Certificate.Prediction.ForecastName, new();
    }
}
