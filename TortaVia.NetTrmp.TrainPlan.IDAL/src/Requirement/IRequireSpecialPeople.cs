/*
 * Data-access contract for RequireSpecialPeople records: an existence check, add, update and
 * delete keyed by a Guid ID, plus a filtered Search. Every member takes a customerToken string
 * first, and Search returns an array of a caller-chosen subtype of the model.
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
    /// 数据访问接口:RequireSpecialPeople
    /// </summary>
    public interface IRequireSpecialPeople
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialPeople model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialPeople model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Only AddDate and Category have an IsSearch boolean beside them. The new() constraint
        /// lets an implementation construct each T it puts in the returned array.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, Guid? ApplD, Guid? OperationID, Guid? ProjectID, bool IsSearchAddDate, DateTime? AddDate, int? DelSign, string Creator, bool IsSearchCategory, string Category, int? Num, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialPeople, new();
    }
}
