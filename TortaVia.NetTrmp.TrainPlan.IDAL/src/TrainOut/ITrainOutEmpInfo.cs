/*
 * Declares data access for employee entries on a training-out record. It covers single-row
 * operations, a batch insert, and DataTable queries for a user's joined trainings, result
 * situations and training counts. This file has no using System directive, so Guid and DateTime
 * are written as System.Guid and System.DateTime.
 */
using TortaVia.NetTrmp.CustomerForm.Model;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using System.Data;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut
{
    /// <summary>
    /// 数据访问接口:TrainOutEmpInfo
    /// </summary>
    public interface ITrainOutEmpInfo
    {
        /// <summary>
        /// Exists takes CompanyId with the entry id, so the entry is checked by both values.
        /// </summary>
        bool Exists(string customerToken, System.Guid TrainOutEmpInfoId, string CompanyId);
        bool Add(string customerToken, Model.TrainOut.TrainOutEmpInfo model);
        bool Update(string customerToken, Model.TrainOut.TrainOutEmpInfo model);
        /// <summary>
        /// The entry id and TrainOutId are both nullable, which lets one call target either a
        /// single entry or the entries under a training-out record.
        /// </summary>
        bool Delete(string customerToken, System.Guid? TrainOutEmpInfoId, string CompanyId, System.Guid? TrainOutId);
        List<T> Search<T>(string customerToken, System.Guid? TrainOutEmpInfoId, System.Guid? TrainOutId, string Username, string CompanyId, string JobTitle, string Phone, string Creator, System.DateTime? AddTime, string UpdatePerson, System.DateTime? UpdateTime, int? DelSign, System.Guid? ViewFormId, System.Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : Model.TrainOut.TrainOutEmpInfo,new();
        DataTable GetMyJoinedTrainoutInfo(string customerToken, string userName, string srchText, int? yearInfo, bool? resultAudit, System.Guid? trainOutId, PageInfo pageInfo);
        /// <summary>
        /// IfDelete defaults to true, so a caller that omits it gets the true behaviour. It must be
        /// passed as false explicitly to get anything else.
        /// </summary>
        bool InsertDataTran(string customerToken, List<Model.TrainOut.TrainOutEmpInfo> empInfoList, bool IfDelete = true);
        DataTable GetResultSituation(string customerToken, System.Guid TrainOutId, int AuditState, PageInfo pageInfo);
        /// <summary>
        /// Takes a list of string ids rather than Guids, along with a Username.
        /// </summary>
        DataTable GetOutTrainNum(string customerToken, string Username, List<string> ids);
    }
}
