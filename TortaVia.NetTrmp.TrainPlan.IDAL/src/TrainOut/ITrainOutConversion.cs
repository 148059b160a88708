/*
 * Declares data access for conversion records: add, update and delete return a bool, and a generic
 * search returns rows matching the filters. Conversions link to an employee entry through
 * TrainOutEmpInfoId. Each method takes the customer token first.
 */
using System;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut
{
    /// <summary>
    /// 数据访问接口:TrainOutConversion
    /// </summary>
    public interface ITrainOutConversion
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutConversion model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutConversion model);
        bool Delete(string customerToken,Guid ConversionId);
        /// <summary>
        /// TrainOutEmpInfoId comes after DelSign, just before pageInfo, so positional callers must
        /// keep that order.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ConversionId, string Sketch, int? AuditState, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? TrainOutEmpInfoId, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutConversion, new();
    }
}
