/*
 * Defines data access for training plan detail lines, which are filtered and deleted by their
 * PlanId. Besides add, update, a separate copy update, delete and a long paged search, it declares
 * ordering helpers, a bulk import of plans together with their detail lines, and many report
 * queries returning DataTable, int or decimal. Several queries take arrays of plan detail ids, and
 * GetPlanTable has two overloads that differ only in their last parameter. Every member takes
 * customerToken first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Plan
{
    /// <summary>
    /// 数据访问接口:PlanDetail
    /// </summary>
    public interface IPlanDetail
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail model);
        /// <summary>
        /// UpdateCopy takes the same PlanDetail argument as Update, so callers choose between the
        /// two by name alone.
        /// </summary>
        bool UpdateCopy(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail model);
        /// <summary>
        /// Delete requires both PlanId and PlanDetailId as non-nullable Guids, plus an UpdatePerson
        /// string that no other Delete in these contracts takes.
        /// </summary>
        bool Delete(string customerToken, Guid PlanId, Guid PlanDetailId, string UpdatePerson);
        /// <summary>
        /// Search filters on every detail column, including SrcId and PlanDetailOriginId, followed
        /// by PageInfo. Long runs of string parameters mean a positional call can swap two filters
        /// without a compile error. Named arguments avoid that.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? PlanDetailId, Guid? PlanDetailOriginId, Guid? PlanId, int? YearInfo, Guid? LevelPlanId, string LevelPlan, Guid? SurveyId, string CompanyType, int? OrderNum, string ClassCode, string ClassName, Guid? SrcId, string Content, string Place, string Trainee, int? CountTrainee, int? CountTerm,decimal? CountClassHour,string ReportingUnitId, string HostUnitId, string ChargerId, int? SumPublishState, int? RecitifyState, int? PlanLife, string Remark, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, int? PlanType, string PlanTime, string BusinessType, string TrainType, string CourseName, int? BroadcastState, string CoursewareType, string UndertakeId, string Objective, string FormType, PageInfo pageInfo) where T : Model.Plan.PlanDetail, new();
        /// <summary>
        /// GetOrderNum and GetPlanOrder take the same parameters, a fromType string and an optional
        /// year, and both return an int.
        /// </summary>
        int GetOrderNum(string customerToken, string fromType, int? yearInfo);
        /// <summary>
        /// ImportMuliDataTran receives three lists in one call: plan headers, PlanId records and
        /// detail lines. It returns a single bool for the whole import.
        /// </summary>
        bool ImportMuliDataTran(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan> plan, List<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId> planId, List<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail> planDetail);
        /// <summary>
        /// GetPlanData takes a non-nullable bool auditState among its nullable filters, and it is
        /// paged through PageInfo.
        /// </summary>
        DataTable GetPlanData(string customerToken, string companyType, Guid? levelPlanId, int? yearInfo, int? planType, bool auditState, Guid? planYearId, Guid? SrcId, string selectCompanyId, int? state, PageInfo pageInfo);
        DataTable GetPlanAuditStateData(string customerToken, int? yearInfo, int? moudleCode, Guid? levelPlanId, int? delSign, int? auditState, int? planType);
        /// <summary>
        /// DeleteCopyPlan is keyed only by SrcId, a non-nullable Guid. This is the same id that
        /// Search and GetPlanData accept as a filter.
        /// </summary>
        bool DeleteCopyPlan(string customerToken, Guid SrcId);
        /// <summary>
        /// GetCommpyCount and GetCountPlan each need a required DateTime range, Begindate and
        /// Enddate. GetCommpyCount returns a table, while GetCountPlan returns a single int.
        /// </summary>
        DataTable GetCommpyCount(string customerToken, DateTime Begindate, DateTime Enddate);
        int GetCountPlan(string customerToken, DateTime Begindate, DateTime Enddate);
        int GetPlanOrder(string customerToken, string fromType, int? yearInfo);
        /// <summary>
        /// This overload is paged through PageInfo, while the next one takes trainingCategorys
        /// instead. planTypeEdit is a plain int, so it must always be supplied.
        /// </summary>
        DataTable GetPlanTable(string customerToken, int? AuditState, string CompanyID, int? YearInfo, string ClassName, string MoudleCode, Guid? LevelPlanId, string HostUnitId, int? PlanType, string CourseName, string CoursewareType, string TrainType, string FormType, string BusinessType, bool DelState, string jobTransfers, int? FormTypeProjects, string ProfessionalTypes, string planTime, string remark, string teacherSource, int planTypeEdit, PageInfo pageInfo);
        DataTable GetPlanTable(string customerToken, int? AuditState, string CompanyID, int? YearInfo, string ClassName, string MoudleCode, Guid? LevelPlanId, string HostUnitId, int? PlanType, string CourseName, string CoursewareType, string TrainType, string FormType, string BusinessType, bool DelState, string jobTransfers, int? FormTypeProjects, string ProfessionalTypes, string planTime, string remark, string teacherSource, int planTypeEdit, string trainingCategorys);
        /// <summary>
        /// GetClearOrModifty selects by a leading type string, followed by company, year, level
        /// plan and course filters. Its signature has no paging.
        /// </summary>
        DataTable GetClearOrModifty(string customerToken, string type, string CompanyType, string CompanyID, int? YearInfo, Guid? LevelPlanId, string CourseName, string TrainType, string BusinessType, bool DelState, string ProfessionalTypes, string planTime, string trainingCategorys, int? PlanType, string jobTransfers);
        /// <summary>
        /// GetPlanDetails takes the GetPlanTable filters and PageInfo, then professionalTypes and
        /// trainingCategorys. C# parameter names are case-sensitive, so ProfessionalTypes and
        /// professionalTypes are two distinct arguments here.
        /// </summary>
        DataTable GetPlanDetails(string customerToken, int? AuditState, string CompanyID, int? YearInfo, string ClassName, string MoudleCode, Guid? LevelPlanId, string HostUnitId, int? PlanType, string CourseName, string CoursewareType, string TrainType, string FormType, string BusinessType, bool DelState, string jobTransfers, int? FormTypeProjects, string ProfessionalTypes, string planTime, string remark, string teacherSource, int planTypeEdit, PageInfo pageInfo, string professionalTypes, string trainingCategorys);
        /// <summary>
        /// GetSummaryPlanTable adds planSourceType and planTypeId to the plan filters and takes no
        /// PageInfo.
        /// </summary>
        DataTable GetSummaryPlanTable(string customerToken, int? AuditState, string CompanyID, Guid? LevelPlanId, string MoudleCode, int? YearInfo, string ClassName, string HostUnitId, int? PlanType, string CourseName, string CoursewareType, string TrainType, string FormType, string BusinessType, bool DelState, string planSourceType, Guid? planTypeId);
        /// <summary>
        /// GetTableAuditcount takes both CompanyID and CompanyType, with a smaller filter set than
        /// the table queries.
        /// </summary>
        DataTable GetTableAuditcount(string customerToken, int? AuditState, string CompanyID, string CompanyType, int? YearInfo, Guid? LevelPlanId, int? PlanType, bool DelState, string BusinessType, string jobTransfers, string ProfessionalTypes, string planTime, string trainingCategorys);
        /// <summary>
        /// GetTableAudit has the same parameter list as the GetPlanTable overloads up to
        /// planTypeEdit. It takes neither PageInfo nor trainingCategorys.
        /// </summary>
        DataTable GetTableAudit(string customerToken, int? AuditState, string CompanyID, int? YearInfo, string ClassName, string MoudleCode, Guid? LevelPlanId, string HostUnitId, int? PlanType, string CourseName, string CoursewareType, string TrainType, string FormType, string BusinessType, bool DelState, string jobTransfers, int? FormTypeProjects, string ProfessionalTypes, string planTime, string remark, string teacherSource, int planTypeEdit);
        /// <summary>
        /// GetPlanInfo is scoped by an optional plan id and year.
        /// </summary>
        DataTable GetPlanInfo(string customerToken, Guid? planId, int? year);
        /// <summary>
        /// Each method from here through GetImpCourseTable takes an array of plan detail ids.
        /// GetImpCount returns a table, GetImpCourse and GetProgramCourse return a single decimal,
        /// and the rest return tables.
        /// </summary>
        DataTable GetImpCount(string customerToken, Guid[] PlanDetailId);
        decimal GetImpCourse(string customerToken, Guid[] PlanDetailId);
        decimal GetProgramCourse(string customerToken, Guid[] PlanDetailId);
        DataTable GetCostImpTable(string customerToken, Guid[] PlanDetailId);
        DataTable GetImpCostTable(string customerToken, Guid[] PlanDetailId);
        DataTable GetCostProgramTable(string customerToken, Guid[] PlanDetailId);
        DataTable GetImpCourseTable(string customerToken, Guid[] PlanDetailId);
        /// <summary>
        /// GetPlan takes PlanDetailId as a string array, unlike the Guid arrays above, so callers
        /// pass the ids as text. srchText is its free search filter.
        /// </summary>
        DataTable GetPlan(string customerToken, Guid? planId, int? year, string planTime, int? PlanType, int? AuditState, string srchText, string[] PlanDetailId,string trainType);
    }
}
