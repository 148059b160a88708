/*
 * Declares exists, add, update, delete and a paged search for Model.Requirement.JobPeople rows,
 * each keyed by an ID GUID.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Requirement
{
    /// <summary>
    /// 数据访问接口:JobPeople
    /// </summary>
    public interface IJobPeople
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// AppID is a separate nullable GUID filter from ID; the remaining filters are plain values
        /// with no IsSearch flags, and the result is an array of T.
        /// </summary>
        T[] Search<T>(string customerToken,Guid? ID,Guid? AppID,string EquipName,int? Num,string Content,string Company,string ProjectType,PageInfo pageInfo) where T:TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople, new();
    }
}
