/*
 * Declares data access for monthly plan Detail rows, which carry year and month, audit, publish
 * and rectify state, plan life and links to yearly plan details. Single-row Add and Update accept
 * an optional OperationRecord, while the Tran-named methods take several rows at once. One
 * ImportMuliDataTran overload also takes a list of OperationRecords. Reads come as Search,
 * returning an array of T, or GetList, returning a DataTable over the same filters with a
 * free-text sSrchText added first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth
{
    /// <summary>
    /// 数据访问接口:Detail
    /// </summary>
    public interface IDetail
    {
        /// <summary>
        /// Exists and Delete take the same key list, PlanMonthDetailId plus optional month, audit
        /// and charger values, so any key accepted by one fits the other.
        /// </summary>
        bool Exists(string customerToken, Guid PlanMonthDetailId, Guid? PlanMonthId, int? YearInfo, int? MonthInfo, int? AuditState, string PlanChargerID, string ImpChargerID, Guid? SrcID);
        /// <summary>
        /// operation defaults to null, so a caller may add or update a row without supplying an
        /// OperationRecord.
        /// </summary>
        bool Add(string customerToken, Model.PlanMonth.Detail model, Model.Common.OperationRecord operation = null);
        bool Update(string customerToken, Model.PlanMonth.Detail model, Model.Common.OperationRecord operation = null);
        bool Delete(string customerToken, Guid PlanMonthDetailId, Guid? PlanMonthId, int? YearInfo, int? MonthInfo, int? AuditState, string PlanChargerID, string ImpChargerID, Guid? SrcID);
        /// <summary>
        /// Filters are passed as nullable values or strings, except PlanYearDetailId, UpdateTime,
        /// UpdatePerson and ExtendData, which each come paired with a bool IsSearch flag.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? PlanMonthDetailId, Guid? PlanMonthId, bool IsSearchPlanYearDetailId, Guid? PlanYearDetailId, Guid? LevelPlanId, string LevelPlan, string CompanyType, int? YearInfo, int? MonthInfo, int? AuditState, int? OrderNum, string ClassCode, string HostUnitID, string AssistUnitID, string ImpleUnitID, string ClassName, string Content, string Trainee, string Purpose, string Place, int? CountTerm, decimal? CountClassHour, int? MinCountTrainee, int? MaxCountTrainee, DateTime? DateBegin, DateTime? DateEnd, string TrainType, string TrainForm, string TeachForm, string EvaluationMode, string MajorType, int? Assessment, string PlanChargerID, DateTime? PlanChargerTime, string PlanChargerPhone, string ImpChargerID, DateTime? ImpAddDeadline, decimal? ExpenseTotal, string Remark, Guid? SrcID, string Creator, int? DelSign, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, Guid? ViewFormId, Guid? EditFormId, bool IsSearchExtendData, string ExtendData, int? SumPublishState, int? RecitifyState, int? PlanLife, Guid? PlanMonthDetailOriginId, PageInfo pageInfo) where T : Model.PlanMonth.Detail, new();
        DataTable GetList(string customerToken, string sSrchText, Guid? PlanMonthDetailId, Guid? PlanMonthId, bool IsSearchPlanYearDetailId, Guid? PlanYearDetailId, Guid? LevelPlanId, string LevelPlan, string CompanyType, int? YearInfo, int? MonthInfo, int? AuditState, int? OrderNum, string ClassCode, string HostUnitID, string AssistUnitID, string ImpleUnitID, string ClassName, string Content, string Trainee, string Purpose, string Place, int? CountTerm, decimal? CountClassHour, int? MinCountTrainee, int? MaxCountTrainee, DateTime? DateBegin, DateTime? DateEnd, string TrainType, string TrainForm, string TeachForm, string EvaluationMode, string MajorType, int? Assessment, string PlanChargerID, DateTime? PlanChargerTime, string PlanChargerPhone, string ImpChargerID, DateTime? ImpAddDeadline, decimal? ExpenseTotal, string Remark, Guid? SrcID, string Creator, int? DelSign, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, Guid? ViewFormId, Guid? EditFormId, bool IsSearchExtendData, string ExtendData, int? SumPublishState, int? RecitifyState, int? PlanLife, Guid? PlanMonthDetailOriginId, PageInfo pageInfo);
        /// <summary>
        /// Takes a year, a month and a level plan together with the list ordered_ids_info of detail
        /// ids.
        /// </summary>
        bool AutoGenerateCode(string customerToken, int iYearInfo, int MonthInfo, string sLevelPlan, List<Guid> ordered_ids_info);
        /// <summary>
        /// Returns an array of Tuple&lt;Guid, int, int&gt; for the given PMIDs and Company; the
        /// tuple items have no names, so callers read them by position.
        /// </summary>
        Tuple<Guid, int, int>[] GetPublishInfo(string customerToken, IEnumerable<Guid> PMIDs, string Company);
        DataTable GetDetailWithPublishID(string customerToken,string SearchText, IEnumerable<Guid> PMIDs, string Company, PageInfo pageInfo);
        /// <summary>
        /// detailList defaults to null, so the method can be called with customerToken alone.
        /// </summary>
        bool InsertDataTran(string customerToken, IEnumerable<Model.PlanMonth.Detail> detailList = null);
        /// <summary>
        /// ImportMuliDataTran has two overloads: this one takes rows to add and rows to update, and
        /// the one below also takes a list of OperationRecords.
        /// </summary>
        bool ImportMuliDataTran(string customerToken, List<Model.PlanMonth.Detail> add_pmdetail_list,List<Model.PlanMonth.Detail> update_pmdetail_list);
        /// <summary>
        /// Unlike Add and Update, this method requires an OperationRecord.
        /// </summary>
        bool UpdatePlanMonthDetailPlanLife(string customerToken, Guid planMonthDetailId, Model.Common.OperationRecord operation);
        /// <summary>
        /// GetPlanmonthDetailSumNumsub and GetPlanmonthDetailSumNum both take a plan month id and
        /// return an int.
        /// </summary>
        int GetPlanmonthDetailSumNumsub(string customerToken, Guid gPlanMonthID);
        bool ImportMuliDataTran(string customerToken, List<Model.PlanMonth.Detail> add_pmdetail_list, List<Model.PlanMonth.Detail> update_pmdetail_list, List<Model.Common.OperationRecord> operationRecords);
        /// <summary>
        /// Takes a list of yearly plan detail ids and returns the related rows as a DataTable.
        /// </summary>
        DataTable GetYearReleateMonthPlan(string customerToken, List<Guid> planYearDetailIds);
        int GetPlanmonthDetailSumNum(string customerToken, Guid gPlanmonthID);
        /// <summary>
        /// Begin and End are required DateTime values here, unlike the nullable date filters
        /// elsewhere in this interface.
        /// </summary>
        DataTable GetValidPlanByDate(string customerToken, DateTime Begin, DateTime End);
    }
}
