/*
 * Declares the storage contract for GQCertificateProject records: add, update and delete by
 * ProjectId, a filtered typed search, and two DataTable queries for lists and overviews. Every
 * method takes the customerToken string first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate
{
    /// <summary>
    /// 数据访问接口:GQCertificateProject
    /// </summary>
    public interface IGQCertificateProject
    {
        bool Add(string customerToken, Model.GQCertificate.GQCertificateProject model);
        bool Update(string customerToken, Model.GQCertificate.GQCertificateProject model);
        bool Delete(string customerToken, Guid ProjectId);
        /// <summary>
        /// The new() constraint lets an implementation create each result as new T(). Every filter
        /// is nullable or a reference type, so null can be passed for any of them.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ProjectId, Guid? PlanDetailId, string CompanyId, string TrainName, int? TrainPeriod, string TrainCode, decimal? ClassHour, decimal? Credit, string Remark, string TrainObject, string TrainDate, int? ApplyType, string TrainAddress, DateTime? ApplyDeadline, string ApplyChargerID, int? Status, int? AuditState, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? DeleteSign, Guid? SpecialWrokId, Guid? SpecialProjectId, PageInfo pageInfo) where T : Model.GQCertificate.GQCertificateProject, new();
        /// <summary>
        /// typeId and auditState are plain ints and must always be supplied. pageInfo sits before
        /// chargerId here, but comes last in GetOverview, which takes graduateState instead of
        /// chargerId.
        /// </summary>
        DataTable GetSearchList(string customerToken, string companyId, int typeId, string serachText, int auditState, PageInfo pageInfo, string chargerId);
        DataTable GetOverview(string customerToken, string companyId, int typeId, string serachText, int auditState, int graduateState, PageInfo pageInfo);
    }
}
