/*
 * Declares the data access contract for YearResolveDetail records: existence checks, add, update,
 * delete, a paged search and several count and DataTable queries. Every method takes a
 * customerToken as its first argument. SaveAutomaticDecom takes lists of resolve headers and their
 * details together in one call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.YearResolve;
using System.Data;
using System.Runtime.CompilerServices;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.YearResolve
{
    /// <summary>
    /// 数据访问接口:YearResolveDetail
    /// </summary>
    public interface IYearResolveDetail
    {
        bool Exists(string customerToken, Guid ResolveDetailId, Guid? PlanResolveId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail model);
        /// <summary>
        /// Unlike Exists, both ids are nullable here, so a caller may pass only one of them.
        /// </summary>
        bool Delete(string customerToken, Guid? ResolveDetailId, Guid? PlanResolveId);
        /// <summary>
        /// T must be YearResolveDetail or a subclass with a public parameterless constructor, so
        /// results can come back as a derived type.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ResolveDetailId, Guid? PlanResolveId, String Creator, DateTime? AddTime, DateTime? UpdateTime, String UpdatePerson, Int32? DelSign, String ChanrgerId, Int32? AuditState, String TrainObject, DateTime? StartDate, DateTime? EndDate, String ClassManagerId, String TrainTarger, String HostUnitId, String TrainName, String ApplyId, String AppyTel, Int32? PeriodNum, Guid? ViewFormId, Guid? EditFormId, String ExtendData, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail, new();
        int GetResolvePlanCount(string customerToken, Guid PlanDetailId);
        DataTable GetGroupResolvePlan(string customerToken);
        DataTable GetResolveInfo(string customerToken, Guid? DetailId);
        DataTable GetListByCardType(string customerToken, string professionalName);
        bool SaveAutomaticDecom(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolve> Listresolves, List<TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail> ListresolveDetails);
        /// <summary>
        /// Takes an array of ids and returns a single int count for them.
        /// </summary>
        int GetPlanDetailIdCountTerm(string customerToken, Guid[] arrId);
    }
}
