/*
 * Defines GQCertificateApply data access: add, update, delete keyed by ApplyId and a paged generic
 * search.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using GQCertificateApplyModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateApply;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate
{
    /// <summary>
    /// 数据访问接口:GQCertificateApply
    /// </summary>
    public interface IGQCertificateApply
    {
        bool Add(string customerToken, GQCertificateApplyModel model);
        bool Update(string customerToken, GQCertificateApplyModel model);
        bool Delete(string customerToken, Guid ApplyId);
        /// <summary>
        /// CompanyId is a string, not a Guid, and sits last before pageInfo, after DeleteSign.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ApplyId, Guid? ProjectId, int? AuditState, string Remark, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? DeleteSign, string CompanyId, PageInfo pageInfo) where T : GQCertificateApplyModel, new();
    }
}
