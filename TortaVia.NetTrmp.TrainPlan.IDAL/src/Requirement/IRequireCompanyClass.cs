/*
 * Declares exists, add, update, delete and a paged search for
 * Model.Requirement.RequireCompanyClass records, each keyed by an ID GUID and called with a
 * customerToken first.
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
    /// 数据访问接口:RequireCompanyClass
    /// </summary>
    public interface IRequireCompanyClass
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireCompanyClass model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireCompanyClass model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Mixes plain filters such as ProjectName, YearInfo, Company and Creator with IsSearch
        /// pairs for TrainObject, ExtendData, AuditState, UpdateTime, UpdatePerson and
        /// TargetCompany. In each pair the flag precedes its value, and TargetCompany's pair sits
        /// last before pageInfo.
        /// </summary>
        T[] Search<T>(string customerToken,Guid? ID,string ProjectName,int? YearInfo,string Company,int? TrainNum,bool IsSearchTrainObject,string TrainObject,Guid? ViewFormId,Guid? EditFormId,bool IsSearchExtendData,string ExtendData,bool IsSearchAuditState,int? AuditState,string Creator,DateTime? AddTime,bool IsSearchUpdateTime,DateTime? UpdateTime,bool IsSearchUpdatePerson,string UpdatePerson,int? DelSign,bool IsSearchTargetCompany,string TargetCompany,PageInfo pageInfo) where T:TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireCompanyClass, new();
    }
}
