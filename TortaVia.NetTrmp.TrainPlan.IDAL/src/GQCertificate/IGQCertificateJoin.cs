/*
 * Declares data access for GQCertificateJoin records: add, update, delete by ID and a paged
 * generic search.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate
{
    /// <summary>
    /// 数据访问接口:GQCertificateJoin
    /// </summary>
    public interface IGQCertificateJoin
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateJoin model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateJoin model);
        bool Delete(string customerToken, System.Guid ID);
        /// <summary>
        /// The System.Int32? and System.DateTime? spellings are the same types as int? and
        /// DateTime?.
        /// </summary>
        List<T> Search<T>(string customerToken, System.Guid? ID,System.Guid? ProjectId,System.Int32? ApplyType,System.Int32? AuditState,string Creator,System.DateTime? CreateTime,string UpdateUser,System.DateTime? UpdateTime,System.Int32? DeleteSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateJoin, new();
    }
}
