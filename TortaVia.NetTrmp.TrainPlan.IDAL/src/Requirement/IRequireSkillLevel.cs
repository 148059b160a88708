/*
 * Declares exists, add, update, delete and a paged search for Model.Requirement.RequireSkillLevel
 * records, each keyed by an ID GUID and called with a customerToken first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Requirement
{
    /// <summary>
    /// 数据访问接口:RequireSkillLevel
    /// </summary>
    public interface IRequireSkillLevel
    {
        bool Exists(string customerToken,Guid ID);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSkillLevel model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSkillLevel model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// WorkType, Remark, AuditState, Creator and AddDate each follow an IsSearch flag. Company,
        /// CompanyName, DelSign, Year, the form IDs and ExtendData are plain filters, and the
        /// result is an array of T.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, string Company, string CompanyName, bool IsSearchWorkType, string WorkType, bool IsSearchRemark, string Remark, bool IsSearchAuditState, int? AuditState, bool IsSearchCreator, string Creator, bool IsSearchAddDate, DateTime? AddDate, int? DelSign, int? Year, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSkillLevel, new();
    }
}
