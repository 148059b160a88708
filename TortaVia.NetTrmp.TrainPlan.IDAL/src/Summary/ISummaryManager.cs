/*
 * Data-access contract for SummaryManager rows, which attach a username to a summary level id and
 * a company id. GetEmpIDs reads employee ids by node, level type and company. HasManager tests one
 * employee on one level, and AddEmpRange adds one employee for a set of companies.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Summary
{
    /// <summary>
    /// 数据访问接口:SummaryManager
    /// </summary>
    public interface ISummaryManager
    {
        bool Add(string customerToken, Model.Summary.SummaryManager model);
        bool Update(string customerToken, Model.Summary.SummaryManager model);
        bool Delete(string customerToken,Guid SummaryManagerId);
        List<T> Search<T>(string customerToken, Nullable<Guid> SummaryManagerId, Nullable<Guid> SummaryLevelId, string Username, string CompanyId, Nullable<DateTime> AddTime, string Creator, Nullable<DateTime> UpdateTime, string UpdatePerson, Nullable<int> DelSign, PageInfo pageInfo) where T : Model.Summary.SummaryManager, new();
        DataTable GetEmpIDs(string customerToken, Guid gSummary_node_id, Guid gLeveltype_id, string sCompany_id);
        bool HasManager(string customerToken, Guid summary_level_id, string emp_id);
        /// <summary>
        /// ISummaryCompany.AddCompaniesUnderNode takes a string array, but companies arrives here
        /// as one string, so this signature does not fix how several companies are packed into it.
        /// </summary>
        bool AddEmpRange(string customerToken, Guid summary_level_id, string emp_id, string companies);
    }
}
