/*
 * Stores CertificateApply records through an existence check, add, update and delete by ApplyID,
 * and a typed array search with a DataTable twin. It also saves an apply together with its users
 * and runs DataTable queries for apply, fill-in and implementation lists. Each method takes the
 * customerToken string first.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL
{
    /// <summary>
    /// 数据访问接口:CertificateApply
    /// </summary>
    public interface ICertificateApply
    {
        bool Exists(string customerToken, Guid ApplyID);
        bool Add(string customerToken, Model.CertificateApply model);
        bool Update(string customerToken, Model.CertificateApply model);
        bool Delete(string customerToken, Guid ApplyID);
        T[] Search<T>(string customerToken, Guid? ApplyID, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, String CompanyId, String CompanyName, String ImpChargerID, String PlanChargerID, int? AuditState, Guid? TypeID, String planType, PageInfo pageInfo) where T : Model.CertificateApply,new();
        /// <summary>
        /// Takes the same filters in the same order as Search, except planType, and returns untyped
        /// rows instead of T[].
        /// </summary>
        DataTable GetList(string customerToken, Guid? ApplyID, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, String CompanyId, String CompanyName, String ImpChargerID, String PlanChargerID, int? AuditState, Guid? TypeID, PageInfo pageInfo);
        /// <summary>
        /// The apply and its user list go in one call, which returns a single bool for both.
        /// </summary>
        bool ApplyUserData(string customerToken, Model.CertificateApply certificateApply, List<Model.CertificateUser> userList, bool isAdd);
        /// <summary>
        /// isFillin and isDetails are two bool arguments in separate positions, so named arguments
        /// keep a call readable.
        /// </summary>
        DataTable GetApply(string customerToken, string CompanyID, string searchText, PageInfo pageInfo, Guid? TypeID, Boolean isFillin, string userName, Boolean isDetails);
        DataTable GetUserFillin(string customerToken, string CompanyID, string impChargerID, string searchText, PageInfo pageInfo, Guid? TypeID, Guid? applyID);
        DataTable GetIsImplemen(string customerToken);
    }
}
