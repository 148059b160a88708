/*
 * Declares read-only reporting queries over training plans that return DataTable rows or single
 * totals rather than model types. Most calls share customerToken, a CompanyID or company filter
 * and an optional beginTime/endTime range. Trailing optional parameters default to null, so
 * callers may leave them out. Several names are overloaded by argument shape, so the overload that
 * runs depends on whether the caller passes an id array, a single id or a year.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Plan
{
    /// <summary>
    /// 数据访问接口:Query
    /// </summary>
    public interface IQuery
    {
        /// <summary>
        /// planType is the only filter here that cannot be null; the trailing time, userName and
        /// planTime parameters default to null.
        /// </summary>
        DataTable GetPlanQuery(string customerToken, int? YearInfo, Guid? LevelPlanId, string ModelCode, string CompanyId, int? DelSign, string sSrchText, string clearState, string BusinessType, int planType, DateTime? beginTime = null, DateTime? endTime = null, string userName = null, string planTime = null);
        /// <summary>
        /// Takes the GetPlanQuery filters without DelSign, sSrchText and clearState.
        /// </summary>
        DataTable GetPlanCountTerm(string customerToken, int? YearInfo, Guid? LevelPlanId, string ModelCode, string CompanyId, string BusinessType, int planType, DateTime? beginTime = null, DateTime? endTime = null, string userName = null, string planTime = null);
        DataTable GetPlanInfo(string customerToken, int? YearInfo, Guid? LevelPlanId, string ModelCode, string CompanyId, string BusinessType, int planType, DateTime? beginTime = null, DateTime? endTime = null, string userName = null);
        DataTable GetPeopleCount(string customerToken, Guid PlanDetailId);
        /// <summary>
        /// GetUserCount has three overloads: an array of detail ids or a single id returns an int,
        /// while a year returns a DataTable.
        /// </summary>
        int GetUserCount(string customerToken, Guid[] PlanDetailId);
        int GetUserCount(string customerToken, Guid PlanDetailId);
        DataTable GetUserCount(string customerToken, int year);
        DataTable GetTrainingImpCost(string customerToken, Guid PlanDetailId);
        /// <summary>
        /// Unlike GetTrainingImpCost, this method takes a nullable detail id and returns a single
        /// decimal total.
        /// </summary>
        decimal GetSumTrainingImpCost(string customerToken, Guid? PlanDetailId);
        DataTable GetTrainingCourse(string customerToken, string CompanyId);
        /// <summary>
        /// The statistics methods from here to GetTrainPlanCost share CompanyID and a nullable
        /// beginTime/endTime range. GetTrainImplementNumber is the only one of them that returns a
        /// double.
        /// </summary>
        DataTable GetTrainPlanComplete(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime);
        DataTable GetTecherTypeCount(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime);
        DataTable GetStundentComplete(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime);
        DataTable GetTrainStundentCount(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime);
        DataTable GetTrainPlanStudentNumber(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime);
        double GetTrainImplementNumber(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime);
        DataTable GetTrainPlan(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime);
        DataTable GetTrainPlanCost(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime);
        /// <summary>
        /// This overload filters by an array of month strings and three category strings, with no
        /// company or year.
        /// </summary>
        DataTable GetImplementation(string customerToken, string[] month, string trainingCategorys, string ProfessionalTypes, string formTypeProjects);
        /// <summary>
        /// Takes every GetPlanQuery filter except planTime, plus four optional category strings;
        /// GetPlanDetails below has exactly the same parameter list.
        /// </summary>
        DataTable GetImplementation(string customerToken, int? YearInfo, Guid? LevelPlanId, string ModelCode, string CompanyId, int? DelSign, string sSrchText, string clearState, string BusinessType, int planType, DateTime? beginTime = null, DateTime? endTime = null, string userName = null, string trainingCategorys = null, string professionalTypes = null, string FormType = null, string jobTransfers = null);
        DataTable GetPlanDetails(string customerToken, int? YearInfo, Guid? LevelPlanId, string ModelCode, string CompanyId, int? DelSign, string sSrchText, string clearState, string BusinessType, int planType, DateTime? beginTime = null, DateTime? endTime = null, string userName = null, string trainingCategorys = null, string professionalTypes = null, string FormType = null, string jobTransfers = null);
        /// <summary>
        /// GetTrainingSituation is paged through PageInfo and filters by Company and Months;
        /// GetTrainingSituations has none of these three.
        /// </summary>
        DataTable GetTrainingSituation(string CustomerToken, int? YeatInfo, string Name, string Company, string Months, string planTime, PageInfo pageInfo);
        DataTable GetStudentPlan(string CustomerToken, int? YearInfo, string Username, string Company);
        DataTable GetTrainingSituations(string CustomerToken, int? YeatInfo, string Name, string planTime);
    }
}
