/*
 * Describes data access for GQCertificateInfo certificates, referred to through the
 * GQCertificateInfoModel alias. It has add, update, delete, a generic search over many fields, a
 * DataTable search, and a batch save of many certificates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using GQCertificateInfoModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate
{
    /// <summary>
    /// 数据访问接口:GQCertificateInfo
    /// </summary>
    public interface IGQCertificateInfo
    {
        bool Add(string customerToken, GQCertificateInfoModel model);
        bool Update(string customerToken,GQCertificateInfoModel model);
        bool Delete(string customerToken,Guid ID);
        /// <summary>
        /// Score is a decimal?. InitialDate and DueDate are DateTime?. operationType and project
        /// are lowercase strings placed just before pageInfo.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, string UserName, string RealName, string CompanyID, string CompanyName, int? Sources, string CertificateNo, string CertificeteName, string Authority, string Level, string Category, Decimal? Score, string CertificateID, DateTime? InitialDate, DateTime? DueDate, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, string operationType, string project, PageInfo pageInfo) where T : GQCertificateInfoModel, new();
        /// <summary>
        /// startData, endDate and isOverdue are not nullable, so every caller must supply real
        /// values. yearInfo and sources stay optional. pageInfo sits in the middle rather than
        /// last.
        /// </summary>
        DataTable GetListBySearch(string customerToken, string CompanyID, string searchText,PageInfo pageInfo, DateTime startData,DateTime endDate,int isOverdue,string cardType, int? yearInfo, string level, string operationType, string project,string obation,string sPeopleType,string sPosition,int? sources);
        /// <summary>
        /// Accepts the whole list to add and returns one bool for the batch.
        /// </summary>
        bool SaveMulitCertificate(string customerToken, List<GQCertificateInfoModel> addList);
    }
}
