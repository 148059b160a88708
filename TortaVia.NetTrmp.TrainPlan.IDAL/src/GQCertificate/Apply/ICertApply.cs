/*
 * Declares data access for CertApply records: add, update, delete by Id and a paged generic
 * search. customerToken comes first in each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate.Apply
{
    /// <summary>
    /// 数据访问接口:CertApply
    /// </summary>
    public interface ICertApply
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApply model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApply model);
        bool Delete(string customerToken, Guid Id);
        /// <summary>
        /// Name, Reason and Creator are adjacent strings. AuditState follows DeleteSign just before
        /// pageInfo.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? Id, string Name, string Reason, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? DeleteSign, int? AuditState, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApply, new();
    }
}
