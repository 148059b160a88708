/*
 * Declares the data-access contract for certificate info records. It offers single-row writes, a
 * generic Search, a DataTable search and a batch import of new and changed rows.
 */
using TortaVia.NetTrmp.TrainPlan.Model.Certificate;
using System;
using System.Data;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Certificate
{
    /// <summary>
    /// 数据访问接口:Info
    /// </summary>
    public interface IInfo
    {
        bool Add(string customerToken, Model.Certificate.Info model);
        bool Update(string customerToken, Model.Certificate.Info model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Search filters include InitialDate and DueDate. The delete flag here is named DeleteSign
        /// rather than DelSign, and the creation time is CreateTime.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, string UserName, string RealName, string CompanyID, string CompanyName, int? Sources, string CertificateNo, string CertificeteName, string Authority, string Level, string Category, decimal? Score, string CertificateID, DateTime? InitialDate, DateTime? DueDate, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : Model.Certificate.Info, new();
        /// <summary>
        /// startData, endDate and isOverdue are not nullable, so every caller must supply them,
        /// unlike the Search filters.
        /// </summary>
        DataTable GetListBySearch(string customerToken, string CompanyID, string searchText, PageInfo pageInfo, DateTime startData, DateTime endDate, int isOverdue, string cardType, string obtainType);
        /// <summary>
        /// As with InsertWithTrans in IEmployeeScore, new and existing rows arrive as separate
        /// lists in one call.
        /// </summary>
        bool ImportMuliDataTran(string customerToken, List<Model.Certificate.Info> addList, List<Model.Certificate.Info> updateList);
    }
}
