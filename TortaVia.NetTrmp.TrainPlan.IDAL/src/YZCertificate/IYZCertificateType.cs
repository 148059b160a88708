/*
 * Declares data access for YZCertificateType records: add, update, two delete operations and a
 * typed search. It also has per-company, per-year DataTable queries for users, and a bulk import
 * of YZCertificateApply rows. Each method takes the customer token first.
 */
using TortaVia.NetTrmp.TrainPlan.Model.YZCertificate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.YZCertificate
{
    /// <summary>
    /// 数据访问接口:YZCertificateType
    /// </summary>
    public interface IYZCertificateType
    {
        bool Add(string customerToken, Model.YZCertificate.YZCertificateType model);
        bool Update(string customerToken, Model.YZCertificate.YZCertificateType model);
        bool Delete(string customerToken, Guid TypeId);
        /// <summary>
        /// Delete and FalseDelete both take only a TypeId. Which one a caller uses decides the
        /// behaviour that the implementation applies.
        /// </summary>
        bool FalseDelete(string customerToken, Guid TypeId);
        List<T> Search<T>(string customerToken, Guid? TypeId, string Name, string TypeName, int? TypeCode, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? DeleteSign, string CompanyId, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo) where T : Model.YZCertificate.YZCertificateType, new();
        /// <summary>
        /// GetUserTable and GetNotUserTable share this signature, a company id and an int year, so
        /// both can be called with the same arguments.
        /// </summary>
        DataTable GetUserTable(string customerToken, string companyId,int year);
        DataTable GetNotUserTable(string customerToken, string companyId,int year);
        /// <summary>
        /// The whole list is passed in one call and one bool comes back for the batch.
        /// </summary>
        bool ImportMuliDataApply(string customerToken, List<YZCertificateApply> addList);
    }
}
