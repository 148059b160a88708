/*
 * Declares exists, add, update, delete and a paged search for Model.Requirement.RequireSkillPeople
 * rows, plus a work type lookup returned as a DataTable.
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
    /// 数据访问接口:RequireSkillPeople
    /// </summary>
    public interface IRequireSkillPeople
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, Model.Requirement.RequireSkillPeople model);
        bool Update(string customerToken, Model.Requirement.RequireSkillPeople model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// SkillID is a nullable GUID filter separate from ID, and OrderNum is also filterable;
        /// results come back as an array of T.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, Guid? SkillID, string Type, int? Num, int? OrderNum, PageInfo pageInfo) where T : Model.Requirement.RequireSkillPeople, new();
        /// <summary>
        /// Takes only the customerToken, with no filter or paging.
        /// </summary>
        DataTable GetWorkType(string customerToken);
    }
}
