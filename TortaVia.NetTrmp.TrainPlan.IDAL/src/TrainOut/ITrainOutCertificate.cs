/*
 * Declares data access for certificates attached to a project, identified by ProjId with a
 * ProjType. Besides single-row create, update, existence check and search, it offers a batch
 * insert that takes a project id, a certificate list and the current user's name. All methods take
 * the customer token first.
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
    /// 数据访问接口:TrainOutCertificate
    /// </summary>
    public interface ITrainOutCertificate
    {
        bool Exists(string customerToken,Guid TrainOutCertificateId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCertificate model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCertificate model);
        /// <summary>
        /// Both ids are nullable, so a caller can pass either a single certificate id or a ProjId.
        /// How null is handled is left to the implementation.
        /// </summary>
        bool Delete(string customerToken,Guid? TrainOutCertificateId, Guid? ProjId);
        List<T> Search<T>(string customerToken,Guid? TrainOutCertificateId,Guid? ProjId,int? ProjType,Guid? CertificateTypeId,string CertificateName,string Remark,string Creator,DateTime? AddTime,string UpdatePerson,DateTime? UpdateTime,int? DelSign, PageInfo pageInfo) where T:TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCertificate,new();
        /// <summary>
        /// Every certificate in the list is tied to the one gProjID passed here.
        /// </summary>
        bool InsertCertificateDataTran(string customerToken, Guid gProjID, List<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCertificate> certificateList, string sCurUsername);
    }
}
