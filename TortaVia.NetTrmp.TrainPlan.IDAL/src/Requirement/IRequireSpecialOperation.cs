/*
 * Declares exists, add, update, delete and a paged search for
 * Model.Requirement.RequireSpecialOperation records, each keyed by an ID GUID.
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
    /// 数据访问接口:RequireSpecialOperation
    /// </summary>
    public interface IRequireSpecialOperation
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialOperation model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialOperation model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Creator, AddDate and OrderNum each follow an IsSearch flag, while Name, DelSign and Year
        /// are plain filters; results come back as an array of T.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, string Name, bool IsSearchCreator, string Creator, bool IsSearchAddDate, DateTime? AddDate, int? DelSign, bool IsSearchOrderNum, int? OrderNum, int? Year, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialOperation, new();
    }
}
