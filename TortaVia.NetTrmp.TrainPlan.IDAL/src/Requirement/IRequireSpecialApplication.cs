/*
 * Declares exists, add, update, delete and a paged search for
 * Model.Requirement.RequireSpecialApplication records, plus a company lookup by year returned as a
 * DataTable.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Requirement
{
    /// <summary>
    /// 数据访问接口:RequireSpecialApplication
    /// </summary>
    public interface IRequireSpecialApplication
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, Model.Requirement.RequireSpecialApplication model);
        bool Update(string customerToken, Model.Requirement.RequireSpecialApplication model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Creator, AddDate and Name each follow an IsSearch flag, and Company, Year, DelSign, the
        /// form IDs, ExtendData and AuditState are plain filters.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, string Company, int? Year, bool IsSearchCreator, string Creator, bool IsSearchAddDate, DateTime? AddDate, int? DelSign, bool IsSearchName, string Name, Guid? ViewFormId, Guid? EditFormId, string ExtendData, int? AuditState, PageInfo pageInfo) where T : Model.Requirement.RequireSpecialApplication, new();
        /// <summary>
        /// Year is a plain required int here, unlike the nullable Year of Search.
        /// </summary>
        DataTable GetCompany(string customerToken, int year, string Company);
    }
}
