/*
 * Declares the data-access contract for monthly plan records of type Model.PlanMonth.Info. It
 * offers an existence check, add, update and delete, keyed by a plan month ID with an optional
 * year and month, plus two searches over one shared filter list. Every member takes a
 * customerToken string first. Search returns typed model arrays, while GetList returns a DataTable
 * for the same filters.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth
{
    /// <summary>
    /// 数据访问接口:Info
    /// </summary>
    public interface IInfo
    {
        /// <summary>
        /// PlanMonthID is required but YearInfo and MonthInfo are nullable, so a caller may pass
        /// null for either alongside the ID; Delete takes the same three-part key.
        /// </summary>
        bool Exists(string customerToken, Guid PlanMonthID,int? YearInfo,int? MonthInfo);
        bool Add(string customerToken, Model.PlanMonth.Info model);
        bool Update(string customerToken, Model.PlanMonth.Info model);
        bool Delete(string customerToken, Guid PlanMonthID,int? YearInfo,int? MonthInfo);
        /// <summary>
        /// T must derive from Model.PlanMonth.Info and have a public parameterless constructor, so
        /// an implementation can build each result with new T() and return an array typed as the
        /// caller's subtype. UpdateTime and UpdatePerson are the only filters here with a paired
        /// IsSearch flag, each flag placed just before its value, and pageInfo comes last.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? PlanMonthID, Guid? LevelFlowID,Guid? LevelPlanID,string LevelPlan,string MoudleCode,int? YearInfo,int? MonthInfo,string CompanyID,string AccountNumber,int? AuditState,int? SumPublishState,string PublishPerson,string Creator,DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime,bool IsSearchUpdatePerson, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : Model.PlanMonth.Info, new();
        /// <summary>
        /// Takes exactly the parameters of Search in the same order; a filter added to one has to
        /// be added to the other at the same position to keep them aligned.
        /// </summary>
        DataTable GetList(string customerToken, Guid? PlanMonthID, Guid? LevelFlowID,Guid? LevelPlanID,string LevelPlan,string MoudleCode,int? YearInfo,int? MonthInfo,string CompanyID,string AccountNumber,int? AuditState,int? SumPublishState,string PublishPerson,string Creator,DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, int? DelSign, PageInfo pageInfo);
    }
}
