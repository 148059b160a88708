/*
 * Declares the widest contract in the year-plan area, for Model.PlanYear.PlanYearDetail rows.
 * Alongside add, update, delete and two Search overloads, it offers counts, publish and clear
 * listings and code generation. It also has a two-list import, a delete driven by one ID string, a
 * plan-life update from an OperationRecord and several DataTable reports. Typed reads return
 * List<T> with T constrained to PlanYearDetail and a parameterless constructor. Report-style reads
 * return DataTable.
 */
using System;
using System.Data;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear
{
    /// <summary>
    /// 数据访问接口:PlanYearDetail
    /// </summary>
    public interface IPlanYearDetail
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail model);
        /// <summary>
        /// As in IPlanYear, Delete also takes the current user name.
        /// </summary>
        bool Delete(string customerToken, Guid PlanYearDetailId, string curUsername);
        /// <summary>
        /// CompanyId comes after pageInfo, at the very end, so a positional call has to place it
        /// last.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? PlanYearDetailId, Guid? PlanYearDetailOriginId, Guid? PlanYearId, int? YearInfo, Guid? LevelPlanId, string LevelPlan, Guid? SurveyId, string CompanyType, int? OrderNum, string ClassCode, string ClassName, Guid? SrcId, string Content, string Place, string Trainee, int? MinCountTrainee, int? MaxCountTrainee, string PlanTime, int? CountTerm, decimal? CountClassHour, string HostUnitId, string ChargerId, int? SumPublishState, int? RecitifyState, int? PlanLife, string Remark, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string sSrchText, PageInfo pageInfo, string CompanyId) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail, new();
        /// <summary>
        /// Overload resolution tells the two Search methods apart by parameters: this one takes a
        /// required month plan ID and a collection of year plan IDs instead of field filters and
        /// paging.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid monthPMID, IEnumerable<Guid> yearIDList) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail, new();
        /// <summary>
        /// Takes only the year ID collection, with no month ID and no pageInfo.
        /// </summary>
        List<T> GetPlanYearDetailList<T>(string customerToken, IEnumerable<Guid> yearIDList) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail, new();
        /// <summary>
        /// This and GetMonthDetailSumNum have identical signatures, one year plan ID in and an int
        /// out, so only the method name separates them.
        /// </summary>
        int GetPlanyearDetailSumNum(string customerToken, Guid gPlanyearID);
        int GetMonthDetailSumNum(string customerToken, Guid gPlanyearID);
        /// <summary>
        /// Takes an IList&lt;Guid&gt; of year plan IDs plus snake_case audit filters such as
        /// del_sign and add_time, and returns a DataTable.
        /// </summary>
        DataTable GetPublishList(string customerToken, Guid? ID, IList<Guid> PlanYear_ID_List, Guid? LevelPlan_ID, string LevelPlan, string CompanyType, int? OrderNum, string ClassCode, string ClassName, string Content, string Trainee, int? MinCountTrainee, int? MaxCountTrainee, string PlanTime, int? CountTerm, decimal? CountClassHour, string Place, string Remark, int? YearInfo, int? PlanLife, string HostUnitID, string ChargerID, string ChargerPhone, Guid? SrcID, string creator, int? del_sign, DateTime? add_time, DateTime? update_time, string update_person, string sSrchText, int? sumPublishState, PageInfo pageInfo);
        /// <summary>
        /// Requires the year as a plain int and the level plan string, and reports one bool for the
        /// whole ID list.
        /// </summary>
        bool AutoGenerateCode(string customerToken, int iYearInfo, string sLevelPlan, List<Guid> ordered_ids_info);
        /// <summary>
        /// Year, month and PlanYearType are required ints; GetChangeList takes the same parameters
        /// in the same order.
        /// </summary>
        List<T> GetPublistDetailInfoByMonth<T>(string customerToken, string sSrchText, Guid? LevelPlan_ID, string CompanyType, string CompanyID, int yearinfo, int monthinfo, int PlanYearType, PageInfo pageinfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail, new();
        /// <summary>
        /// Receives rows to add and rows to update as two separate lists in one call and returns a
        /// single bool.
        /// </summary>
        bool ImportMuliDataTran(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail> add_pydetail_list, List<TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail> update_pydetail_list);
        DataTable GetClearList(string customerToken, Guid? LevelPlan_ID, int? YearInfo, string HostUnitID, string sSrchText, int searchField, PageInfo pageInfo);
        /// <summary>
        /// Receives the IDs as one string rather than a Guid collection like the other multi-ID
        /// members here.
        /// </summary>
        bool DeletePlanAllById(string customerToken, string PlanYearDetailIdList);
        /// <summary>
        /// Keyed by the origin detail ID, with an OperationRecord from the Model.Common namespace.
        /// </summary>
        bool UpdatePlanYearDetailPlanLife(string customerToken, Guid planYearOriginDetailId, OperationRecord operation);
        /// <summary>
        /// This and the next two report methods share one signature, a single detail ID in and a
        /// DataTable out.
        /// </summary>
        DataTable GetImplementNumByPlanYearID(string customerToken, Guid PlanYearDetailId);
        DataTable GetYzImplementNumByPlanYearID(string customerToken, Guid PlanYearDetailId);
        DataTable GetImplementDetailByPlanYearID(string customerToken, Guid PlanYearDetailId);
        /// <summary>
        /// Unlike the paged reads, this and GetNoPublishYearList take no pageInfo.
        /// </summary>
        DataTable GetSearchPlanYearList(string customerToken, int? YearInfo, Guid? LevelPlanId, string CompanyType, string HostUnitId, int? DelSign, string sSrchText);
        DataTable GetNoPublishYearList(string customerToken, int? YearInfo, string HostUnitID);
        List<T> GetChangeList<T>(string customerToken, string sSrchText, Guid? LevelPlan_ID, string CompanyType, string CompanyID, int yearinfo, int monthinfo, int PlanYearType, PageInfo pageinfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail, new();
    }
}
