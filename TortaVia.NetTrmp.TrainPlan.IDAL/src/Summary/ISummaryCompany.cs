/*
 * Data-access contract for SummaryCompany rows, which link a summary node id to a company id
 * string. Besides single-row Add, Update, Delete and Search, AddCompaniesUnderNode takes a whole
 * array of company ids for one node in a single call.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Summary
{
    /// <summary>
    /// 数据访问接口:SummaryCompany
    /// </summary>
    public interface ISummaryCompany
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany model);
        bool Delete(string customerToken, Guid SummaryCompanyId);
        List<T> Search<T>(string customerToken, Guid? SummaryCompanyId, Guid? SummaryNodeId, string CompanyId, DateTime? AddTime, string Creator, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany, new();
        /// <summary>
        /// A single Creator string is given for the whole companies array, and g_node_id names the
        /// one node that every listed company is added under.
        /// </summary>
        bool AddCompaniesUnderNode(string customerToken, Guid g_node_id, string Creator, string[] companies);
    }
}
