/*
 * Declares exists, add, update, delete and a paged search for Model.Requirement.JobApplication
 * records, each keyed by an ID GUID and called with a customerToken first.
 */
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Requirement
{
    /// <summary>
    /// 数据访问接口:JobApplication
    /// </summary>
    public interface IJobApplication
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, Model.Requirement.JobApplication model);
        bool Update(string customerToken, Model.Requirement.JobApplication model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Company and CompanyName are plain filters, and ProjectType, Remark, AuditState, Creator,
        /// AddDate, ExtendData and Year each follow an IsSearch flag. DelSign and the two form IDs
        /// have no flag, and the result is an array of T.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, string Company, string CompanyName, bool IsSearchProjectType, string ProjectType, bool IsSearchRemark, string Remark, bool IsSearchAuditState, int? AuditState, bool IsSearchCreator, string Creator, bool IsSearchAddDate, DateTime? AddDate, int? DelSign, bool IsSearchExtendData, string ExtendData, bool IsSearchYear, int? Year, Guid? ViewFormId, Guid? EditFormId, PageInfo pageInfo) where T : Model.Requirement.JobApplication, new();
    }
}
