/*
 * Declares an existence check, add, update, delete by ID and a typed array search for Salary
 * records from the Cost model namespace. Each call takes the customerToken string first.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Cost;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL
{
    /// <summary>
    /// 数据访问接口:Salary
    /// </summary>
    public interface ISalary
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Cost, PeopleType, ApplyUsername, ApplyName, Content, AuditState, UpdateTime,
        /// UpdatePerson, ExtendData and ProjName each follow their IsSearch flag. ID, ProjType,
        /// Company, CompanyName, RegistTime, Creator, AddTime, DelSign, the two form ids and Year
        /// stand alone, so keep each flag beside its value when reordering.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, string ProjType, string Company, string CompanyName, DateTime? RegistTime, bool IsSearchCost, decimal? Cost, bool IsSearchPeopleType, string PeopleType, bool IsSearchApplyUsername, string ApplyUsername, bool IsSearchApplyName, string ApplyName, bool IsSearchContent, string Content, bool IsSearchAuditState, int? AuditState, string Creator, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, int? DelSign, Guid? ViewFormId, Guid? EditFormId, bool IsSearchExtendData, string ExtendData, bool IsSearchProjName, string ProjName, int? Year, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary, new();
    }
}
