/*
 * Declares add, update, delete and a paged search for Model.PlanYear.PlanYear headers, each call
 * taking a customerToken first and the typed search returning List<T>.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear
{
    /// <summary>
    /// 数据访问接口:PlanYear
    /// </summary>
    public interface IPlanYear
    {
        bool Add(string customerToken, TrainPlan.Model.PlanYear.PlanYear model);
        bool Update(string customerToken, TrainPlan.Model.PlanYear.PlanYear model);
        /// <summary>
        /// Takes the current user name in addition to the ID; Add and Update take no such argument,
        /// only the model.
        /// </summary>
        bool Delete(string customerToken, Guid PlanYearId, string curUsername);
        /// <summary>
        /// Filters mirror the header fields, from level flow and module code to company, account
        /// number, audit and publish state, followed by the audit columns and pageInfo.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? PlanYearId, Guid? LevelFlowId, Guid? LevelPlanId, string LevelPlan, string MoudleCode, int? YearInfo, string CompanyID, string AccountNumber, int? AuditState, int? SumPublishState, string PublishPerson, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TrainPlan.Model.PlanYear.PlanYear, new();
    }
}
