/*
 * Data-access contract for RequireTextbookDevelopment records. Exists and Delete identify a record
 * by the pair of a Guid ID and a Company string, not by the Guid alone, and every member takes
 * customerToken first. Search returns a List of a caller-chosen model subtype.
 */
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Requirement
{
    /// <summary>
    /// 数据访问接口:RequireTextbookDevelopment（教材开发需求）
    /// </summary>
    public interface IRequireTextbookDevelopment
    {
        bool Exists(string customerToken, Guid ID, string Company);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireTextbookDevelopment model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireTextbookDevelopment model);
        bool Delete(string customerToken, Guid ID, string Company);
        /// <summary>
        /// Alongside the per-column filters, IsTextbooks is the one non-nullable bool and SrchText
        /// is a free-text string. ViewFormId, EditFormId and ExtendData are accepted as filters
        /// too.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, string Company, string CompanyName, string TextbookName, string Content, string Suitable, string TextbookFormat, string DevelopmentTime, string DevelopmentForm, int? YearInfo, int? Popularize, string LeadDepartment, string EditorInChief, string ParticipatingUnit, int? AuditState, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, bool IsTextbooks, string SrchText, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireTextbookDevelopment, new();
    }
}
