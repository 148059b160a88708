/*
 * Provides read access to DetailAllInfo rows, which combine monthly plan detail fields with
 * publish and add/modify/cancel fields such as PublishID, AddModifyCancelId, AMCAuditState and
 * Reason. The interface declares no write methods. Search and GetList share one long filter list
 * and return an array of T or a DataTable. The GetAmcList methods fetch rows by year, month,
 * company, level plans and company types, and the remaining methods return DataTable reports, some
 * paged through PageInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth
{
    /// <summary>
    /// 数据访问接口:DetailAllInfo
    /// </summary>
    public interface IDetailAllInfo
    {
        /// <summary>
        /// Nine filters come as a bool IsSearch flag paired with a value: PublishID,
        /// AddModifyCancelId, AddModifyCancelType, AMCAuditState, Reason, PlanYearDetailId, update
        /// time, update person and ExtendData. The rest, including OldPMDID, are nullable values or
        /// strings passed on their own.
        /// </summary>
        T[] Search<T>(string customerToken, bool IsSearchPubID, Guid? PublishID, bool IsSearchAMCID, Guid? AddModifyCancelId, bool IsSearchAMCType, string AddModifyCancelType, bool IsSearchAMCAuditState, int? AMCAuditState, bool IsSearchReason, string Reason, Guid? OldPMDID, Guid? PlanMonthDetailId, Guid? PlanMonthId, bool IsSearchPYDID, Guid? PlanYearDetailId, Guid? LevelPlanId, string LevelPlan, string CompanyType, int? YearInfo, int? MonthInfo, int? AuditState, int? OrderNum, string ClassCode, string HostUnitID, string AssistUnitID, string ImpleUnitID, string ClassName, string Content, string Trainee, string Purpose, string Place, int? CountTerm, decimal? CountClassHour, int? MinCountTrainee, int? MaxCountTrainee, DateTime? DateBegin, DateTime? DateEnd, string TrainType, string TrainForm, string TeachForm, string EvaluationMode, string Major_Type,int? Assessment, string PlanChargerID, DateTime? PlanChargerTime, string PlanChargerPhone, string ImpChargerID, DateTime? ImpAddDeadline, decimal? ExpenseTotal, string Remark, Guid? SrcID, string Creator, int? DelSign, DateTime? AddTime, bool IsSearchupdate_time, DateTime? UpdateTime, bool IsSearchupdate_person, string UpdatePerson, Guid? ViewFormId, Guid? EditFormId, bool IsSearchExtendData, string ExtendData, int? SumPublishState, int? RecitifyState, int? PlanLife, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo, new();
        DataTable GetList(string customerToken, bool IsSearchPubID, Guid? PublishID, bool IsSearchAMCID, Guid? AddModifyCancelId, bool IsSearchAMCType, string AddModifyCancelType, bool IsSearchAMCAuditState, int? AMCAuditState, bool IsSearchReason, string Reason, Guid? OldPMDID, Guid? PlanMonthDetailId, Guid? PlanMonthId, bool IsSearchPYDID, Guid? PlanYearDetailId, Guid? LevelPlanId, string LevelPlan, string CompanyType, int? YearInfo, int? MonthInfo, int? AuditState, int? OrderNum, string ClassCode, string HostUnitID, string AssistUnitID, string ImpleUnitID, string ClassName, string Content, string Trainee, string Purpose, string Place, int? CountTerm, decimal? CountClassHour, int? MinCountTrainee, int? MaxCountTrainee, DateTime? DateBegin, DateTime? DateEnd, string TrainType, string TrainForm, string TeachForm, string EvaluationMode, string Major_Type,int? Assessment, string PlanChargerID, DateTime? PlanChargerTime, string PlanChargerPhone, string ImpChargerID, DateTime? ImpAddDeadline, decimal? ExpenseTotal, string Remark, Guid? SrcID, string Creator, int? DelSign, DateTime? AddTime, bool IsSearchupdate_time, DateTime? UpdateTime, bool IsSearchupdate_person, string UpdatePerson, Guid? ViewFormId, Guid? EditFormId, bool IsSearchExtendData, string ExtendData, int? SumPublishState, int? RecitifyState, int? PlanLife, PageInfo pageInfo);
        /// <summary>
        /// GetAmcListMC, GetAmcListA and GetAmcListCs share one signature: a year and month that
        /// cannot be null, a company, sets of LevelPlanIDs and CompanyType values, and a serchtext
        /// string.
        /// </summary>
        T[] GetAmcListMC<T>(string customerToken, int yearinfo, int monthinfo, string company, IEnumerable<Guid> LevelPlanIDs, IEnumerable<string> CompanyType, string serchtext) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo, new();
        T[] GetAmcListA<T>(string customerToken, int yearinfo, int monthinfo, string company, IEnumerable<Guid> LevelPlanIDs, IEnumerable<string> CompanyType, string serchtext) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo, new();
        T[] GetAmcListCs<T>(string customerToken, int yearinfo, int monthinfo, string company, IEnumerable<Guid> LevelPlanIDs, IEnumerable<string> CompanyType, string serchtext) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo, new();
        /// <summary>
        /// GetImpList has two overloads: this one takes a nullable single month, many nullable
        /// filters and PageInfo, while the one below takes a required year, a List&lt;int&gt; of
        /// months and MAAuditState in place of AuditState, with no paging.
        /// </summary>
        DataTable GetImpList(string customerToken, int? yearinfo, string Username, int? monthinfo, string CompanyID, Guid? levelplanid, string CompanyType, int? AuditState, DateTime? dateBegin, DateTime? dateEnd, int? isAnalysis, DateTime? beginTime, DateTime? endTime, PageInfo pageInfo);
        /// <summary>
        /// Takes exactly the same parameters as the paged GetImpList overload above.
        /// </summary>
        DataTable GetNoPublishList(string customerToken, int? yearinfo, string Username, int? monthinfo, string CompanyID, Guid? levelplanid, string CompanyType, int? AuditState, DateTime? dateBegin, DateTime? dateEnd, int? isAnalysis, DateTime? beginTime, DateTime? endTime, PageInfo pageInfo);
        DataTable GetImpList(string customerToken, int yearinfo, string Username, List<int> monthinfo, string CompanyID, Guid? levelplanid, string CompanyType, int? MAAuditState);
        /// <summary>
        /// GetImplementNum and GetYzImplementNum take only customerToken and PageInfo, with no
        /// filters at all.
        /// </summary>
        DataTable GetImplementNum(string customerToken, PageInfo pageInfo);
        DataTable GetYzImplementNum(string customerToken, PageInfo pageInfo);
        DataTable GetYzMonthTrainProgram(string customerToken);
        /// <summary>
        /// Filters by the Three_Teams string, whereas GetYzMonthTrainProgram above takes no filter.
        /// </summary>
        DataTable GetYzTrainProgramPlanCount(string customerToken, string Three_Teams);
    }
}
