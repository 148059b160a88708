/*
 * Stores CertificateFillin_Info records through an existence check, add, update, and delete by
 * FillinID. It also offers a typed list search, a DataTable list, a single-record fill-in lookup,
 * and a bulk import of a list. Each method takes the customerToken string first.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Apply;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL
{
    /// <summary>
    /// 数据访问接口:CertificatefillinInfo
    /// </summary>
    public interface ICertificatefillinInfo
    {
        /// <summary>
        /// Besides FillinID, Exists takes CompanyID and a nullable DueDate, so callers pass all
        /// three.
        /// </summary>
        bool Exists(string customerToken, Guid FillinID, string CompanyID, DateTime? DueDate);
        bool Add(string customerToken, CertificateFillin_Info model);
        bool Update(string customerToken, CertificateFillin_Info model);
        bool Delete(string customerToken, Guid FillinID);
        List<T> Search<T>(string customerToken, Guid? FillinID, Guid? ApplyID, string CompanyID, string CompanyName, int? Sources, string CertificateNo, string CertificeteName, string Authority, string ObtainType, string Level, string Category, float? Score, string CertificateID, DateTime? InitialDate, DateTime? DueDate, string ImpChargerID, string ImpChargerPhone, string PlanChargerID, int? AuditState, Guid? TypeID, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : CertificateFillin_Info, new();
        /// <summary>
        /// Score is decimal? here but float? in Search, so a value meant for both needs a
        /// conversion. GetList also has no ApplyID filter, unlike Search.
        /// </summary>
        DataTable GetList(string customerToken, Guid? FillinID, string CompanyID, string CompanyName, int? Sources, string CertificateNo, string CertificeteName, string Authority, string ObtainType, string Level, string Category, decimal? Score, string CertificateID, DateTime? InitialDate, DateTime? DueDate, string ImpChargerID, string ImpChargerPhone, string PlanChargerID, int? AuditState, Guid? TypeID, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo);
        DataTable GetFillinInfo(string customerToken, Guid? FillinID);
        /// <summary>
        /// The whole list goes in one call and one bool comes back, so a false result does not say
        /// which entry failed.
        /// </summary>
        bool ImportMuliDataTran(string customerToken, List<CertificateFillin_Info> info);
    }
}
