/*
 * Declares exists, add, update, delete and a paged search for Model.Requirement.RequireJobProject
 * records, each keyed by an ID GUID.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Requirement
{
    /// <summary>
    /// 数据访问接口:RequireJobProject
    /// </summary>
    public interface IRequireJobProject
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, Model.Requirement.RequireJobProject model);
        bool Update(string customerToken, Model.Requirement.RequireJobProject model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Name and DelSign are plain filters, while Creator, AddDate and Year each follow an
        /// IsSearch flag; results come back as an array of T.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, string Name, bool IsSearchCreator, string Creator, bool IsSearchAddDate, DateTime? AddDate, int? DelSign, bool IsSearchYear, int? Year, PageInfo pageInfo) where T : Model.Requirement.RequireJobProject, new();
    }
}
