/*
 * Declares data access for outside-training results attached to an employee entry. Alongside
 * single-row operations, it provides a combined insert of a result with its certificates and cost
 * details, a delete of costs by employee entry, and a DataTable cost query. The alias names keep
 * the three related models apart in the signatures.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using TortaVia.NetTrmp.Common.Model;
using TrainOutResultModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutResult;
using TrainOutCertificateModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCertificate;
using TrainOutCostModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCost;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut
{
    /// <summary>
    /// 数据访问接口:TrainOutResult
    /// </summary>
    public interface ITrainOutResult
    {
        bool Exists(string customerToken, Guid TrainOutResultId);
        bool Add(string customerToken, TrainOutResultModel model);
        bool Update(string customerToken, TrainOutResultModel model);
        bool Delete(string customerToken, Guid TrainOutResultId);
        List<T> Search<T>(string customerToken, Guid? TrainOutResultId, Guid? TrainOutEmpInfoId, int? HasGetCertificate, string ResultNote, string TravelType, int? AuditState, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : TrainOutResultModel, new();
        /// <summary>
        /// resultModelPost is an out parameter, so by language rule every implementation must
        /// assign it before returning normally. The caller receives that model along with the bool.
        /// </summary>
        bool InsertDataMuliTran(string customerToken, TrainOutResultModel resultModel, List<TrainOutCertificateModel> certificateModelList, List<TrainOutCostModel> costDetailModelList, string sCurUsername,out TrainOutResultModel resultModelPost);
        /// <summary>
        /// Keyed by TrainOutEmpInfoId, not by a result id, so it affects the costs under one
        /// employee entry.
        /// </summary>
        bool TrainOutCostDelete(string customerToken, Guid TrainOutEmpInfoId);
        /// <summary>
        /// AuditState is a plain bool here, while Search filters it as int?.
        /// </summary>
        DataTable GetResultCost(string customerToken, bool AuditState, PageInfo pageInfo);
    }
}
