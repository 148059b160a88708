/*
 * Defines data access for training programs, the records that the budget, exam, notice, student
 * and arrangement contracts here filter on through TrainingProgramId. Besides typed add, update,
 * delete, existence check and Search, it declares report queries that return DataTable rows,
 * counts returned as int, and bulk operations that copy or delete program data. Typed results use
 * the TrainingProgram model, while the column layout of each returned table is not fixed by the
 * signatures. Every member takes customerToken first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问接口:TrainingProgram（培训方案）
    /// </summary>
    public interface ITrainingProgram
    {
        /// <summary>
        /// Exists takes the required program Guid plus optional scope filters: level plan, module
        /// code, plan type, sign-up and class flags, company, time window and year. The caller may
        /// pass null for any of these filters.
        /// </summary>
        bool Exists(string customerToken, Guid TrainingProgramId, Guid? LevelPlanId, string MoudleCode, int? PlanType, int? IsSignUp, int? IsTrainingClass, string Company, DateTime? BeginTime, DateTime? EndTime, int? YearInfo);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingProgram model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingProgram model);
        /// <summary>
        /// Delete differs from Exists in two ways. Even the program id is nullable, so the
        /// signature allows a call with no program id at all. It also adds ResolveDetailId and
        /// AuditState.
        /// </summary>
        bool Delete(string customerToken, Guid? TrainingProgramId, Guid? ResolveDetailId, Guid? LevelPlanId, string MoudleCode, int? PlanType, int? IsSignUp, int? IsTrainingClass, string Company, DateTime? BeginTime, DateTime? EndTime, int? YearInfo, int? AuditState);
        /// <summary>
        /// Search has one filter per program column, followed by PageInfo. Several adjacent
        /// parameters share a type, as in the runs of int? and string, so a positional call can
        /// swap two filters without a compile error. Named arguments avoid that.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TrainingProgramId, string TrainingProgramName, Guid? ResolveDetailId, Guid? PlanDetailId, Guid? LevelPlanId, string MoudleCode, string ObjectAttributes, int? PlanType, Guid? CopyProgramId, int? AuditState, int? IsSignUp, DateTime? ApplyStartTme, DateTime? ApplyEndTime, int? IsApplyNum, int? ApplyNum, string CompanyRange, int? IsTrainingClass, Guid? TrainingClassId, string TrainingLocation, int? IsOnlineLocation, string Content, decimal? CountClassHour, decimal? Cost, string Remark, string PlanCompany, string Company, DateTime? BeginTime, DateTime? EndTime, int? YearInfo, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingProgram, new();
        /// <summary>
        /// TrainingProgramData pairs the bool isClassManagerId with applyId, and the bool
        /// istrainingProgramId with trainingProgramIds. Each of these ids therefore travels with
        /// its own switch argument. The result is a DataTable, paged through PageInfo.
        /// </summary>
        DataTable TrainingProgramData(string customerToken, string applyId, bool isClassManagerId, string searchText, string moudleCode, Guid? levelPlanId, int? yearInfo, Guid? planDetailIds, bool istrainingProgramId, Guid? trainingProgramIds, int? planTypes, int? delSign, string PlanCompany, string FormType, string CourseName, string CoursewareType, string TrainType, string BusinessType, string hostUnitCompany, int? courseState, PageInfo pageInfo);
        /// <summary>
        /// TrainingCompanyRange returns a paged table for an optional program, filtered by a
        /// CompanyRange string and DelSign.
        /// </summary>
        DataTable TrainingCompanyRange(string customerToken, Guid? TrainingProgramId, string CompanyRange, int? DelSign, PageInfo pageInfo);
        /// <summary>
        /// TrainingCourseOpeningReport takes a currentTime next to yearInfo. It also accepts a
        /// planMonthDetailId, which no other member of this contract takes.
        /// </summary>
        DataTable TrainingCourseOpeningReport(string customerToken, string applyId, string searchText, string moudleCode, Guid? levelPlanId, DateTime? currentTime, int? yearInfo, Guid? planDetailIds, int? auditState, int? delSign, Guid? planMonthDetailId, Guid? trainingProgramIds, PageInfo pageInfo);
        /// <summary>
        /// OverviewTrainingCourse is a paged table query scoped by free text, companyId, year,
        /// DelSign, module and level plan.
        /// </summary>
        DataTable OverviewTrainingCourse(string customerToken, string searchText, string companyId, int? yearInfo, int? delSign, string modelCode, Guid? levelPlanId, PageInfo pageInfo);
        /// <summary>
        /// CopyProgramData requires both copyProgramId and trainingProgramIds as non-nullable
        /// Guids, unlike the nullable ids elsewhere. It returns only a bool, yet still takes a
        /// PageInfo.
        /// </summary>
        bool CopyProgramData(string customerToken, Guid copyProgramId, Guid trainingProgramIds, int? delSign, PageInfo pageInfo);
        /// <summary>
        /// DeleteProgramData scopes its delete by plan detail, resolve detail and audit state, all
        /// nullable, and takes no program id.
        /// </summary>
        bool DeleteProgramData(string customerToken, Guid? PlanDetailId, Guid? ResolveDetailId, int? AuditState);
        /// <summary>
        /// GetTodayPrograms returns a concrete TrainingProgram list instead of a generic T. It
        /// takes currentTime as a string rather than a DateTime, so the caller must format the time
        /// itself.
        /// </summary>
        List<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingProgram> GetTodayPrograms(string customerToken, string searchText, string planCompany, string companyId, int? delSign, int? auditState, int? timeType, string currentTime, PageInfo pageInfo);
        /// <summary>
        /// GetExportData takes no PageInfo, so it returns one table for the whole filter set,
        /// unlike the paged report queries here.
        /// </summary>
        DataTable GetExportData(string customerToken, string searchText, string moudleCode, Guid? levelPlanId, int? yearInfo, int? planTypes, string PlanCompany, string FormType, string CourseName, string CoursewareType, string TrainType, string BusinessType);
        /// <summary>
        /// GetOverviewProgramData and GetImplementationOverview below declare identical parameter
        /// lists. ActualTime is a string array, while LastAuditTime and planTime are plain strings.
        /// </summary>
        DataTable GetOverviewProgramData(string customerToken, string moudleCode, Guid? levelPlanId, string searchText, int? yearInfo, Guid? planDetailIds, bool istrainingProgramId, int? planTypes, string planCompany, string hostUnitCompany, string FormType, string CourseName, string CoursewareType, string TrainType, string BusinessType, string remark, string teacherSource, int? PlanState, int? ImplementState, string[] ActualTime, string LastAuditTime, string planTime, PageInfo pageInfo);
        DataTable GetImplementationOverview(string customerToken, string moudleCode, Guid? levelPlanId, string searchText, int? yearInfo, Guid? planDetailIds, bool istrainingProgramId, int? planTypes, string planCompany, string hostUnitCompany, string FormType, string CourseName, string CoursewareType, string TrainType, string BusinessType, string remark, string teacherSource, int? PlanState, int? ImplementState, string[] ActualTime, string LastAuditTime, string planTime, PageInfo pageInfo);
        /// <summary>
        /// GetPlanProjectNumber takes a subset of the overview filters, drops paging and returns a
        /// single int.
        /// </summary>
        int GetPlanProjectNumber(string customerToken, string moudleCode, Guid? levelPlanId, string searchText, int? yearInfo, int? planTypes, string planCompany, string hostUnitCompany, string CoursewareType, int? PlanState, int? ImplementState, string[] ActualTime, string planTime);
        /// <summary>
        /// GetProgramCount and GetImpCount each take a single Guid named guid and return an int.
        /// The signature does not say which record that Guid identifies.
        /// </summary>
        int GetProgramCount(string customerToken, Guid guid);
        int GetImpCount(string customerToken, Guid guid);
        /// <summary>
        /// GetStudentProgram repeats the Search filters with two additions, ApplyId and PlanTime,
        /// and two omissions, ExtendData and PageInfo. It returns a DataTable rather than typed
        /// models.
        /// </summary>
        DataTable GetStudentProgram(string customerToken, Guid? TrainingProgramId, string ApplyId, string TrainingProgramName, Guid? ResolveDetailId, Guid? PlanDetailId, Guid? LevelPlanId, string MoudleCode, string ObjectAttributes, int? PlanType, Guid? CopyProgramId, int? AuditState, int? IsSignUp, DateTime? ApplyStartTme, DateTime? ApplyEndTime, int? IsApplyNum, int? ApplyNum, string CompanyRange, int? IsTrainingClass, Guid? TrainingClassId, string TrainingLocation, int? IsOnlineLocation, string Content, decimal? CountClassHour, decimal? Cost, string Remark, string PlanCompany, string Company, DateTime? BeginTime, DateTime? EndTime, int? YearInfo, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string PlanTime);
    }
}
