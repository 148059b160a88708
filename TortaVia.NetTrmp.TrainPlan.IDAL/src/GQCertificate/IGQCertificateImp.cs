/*
 * Declares data access for GQCertificateImp records: add, update, delete by ImpId, a generic
 * search, and a DataTable listing with its own short filter list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate
{
    /// <summary>
    /// 数据访问接口:GQCertificateImp
    /// </summary>
    public interface IGQCertificateImp
    {
        bool Add(string customerToken, TrainPlan.Model.GQCertificate.GQCertificateImp model);
        bool Update(string customerToken, TrainPlan.Model.GQCertificate.GQCertificateImp model);
        bool Delete(string customerToken, Guid ImpId);
        List<T> Search<T>(string customerToken, Guid? ImpId,Guid? ProjectID,string Remark,string CompanyId,int? AuditState,string Creator,DateTime? CreateTime,string UpdateUser,DateTime? UpdateTime,int? DeleteSign, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo) where T:TrainPlan.Model.GQCertificate.GQCertificateImp,new();
        /// <summary>
        /// Takes projectName, auditState and chargerId instead of the Search filters. Its DataTable
        /// columns are not fixed by the signature.
        /// </summary>
        DataTable GetList(string customerToken, string projectName, int? auditState, string chargerId, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo);
    }
}
