/*
 * Declares add, update, delete and a paged search for Model.Requirement.DeliveryTrain records,
 * each keyed by an ID GUID; PageInfo is written with its full namespace because the Common.Model
 * namespace is not imported.
 */
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Requirement
{
    /// <summary>
    /// 数据访问接口:DeliveryTrain
    /// </summary>
    public interface IDeliveryTrain
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// YearInfo comes after pageInfo, at the very end, so positional calls must put it last;
        /// the result is a List&lt;T&gt;.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, string ProjectName, string CompanyId, int? TrainNum, string Join, string TrainType, decimal? Cost, string Remark, Guid? ViewFormId, Guid? EditFormId, string ExtendData, int? AuditState, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo, int? YearInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain, new();
    }
}
