/*
 * Defines data access for CertApplyRecord entries: add, update, delete by Id and a paged generic
 * search.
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
    /// 数据访问接口:CertApplyRecord
    /// </summary>
    public interface ICertApplyRecord
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApplyRecord model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApplyRecord model);
        bool Delete(string customerToken, Guid Id);
        /// <summary>
        /// WorkId, WorkTypeId and ProjId are three adjacent Guid? filters, and UserName and
        /// RealName two adjacent strings. Reordering any of them compiles but shifts values for
        /// callers passing by position.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? Id, Guid? WorkId, Guid? WorkTypeId, Guid? ProjId, string UserName, string RealName, int? State, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? DeleteSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApplyRecord, new();
    }
}
