/*
 * Defines data access for AMCInfo change records attached to a PlanMonthDetailId. Exists and
 * Delete take the same pair of ids. Search and GetList take identical filters and return an array
 * of T or a DataTable, respectively. GetAMCPlanIds looks up rows for a list of plan month detail
 * ids in one call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth
{
    /// <summary>
    /// 数据访问接口:AMCInfo（月度计划增删改撤）
    /// </summary>
    public interface IAMCInfo
    {
        bool Exists(string customerToken, Guid AddModifyCancelId, Guid? PlanMonthDetailId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo model);
        bool Delete(string customerToken, Guid AddModifyCancelId, Guid? PlanMonthDetailId);
        /// <summary>
        /// UpdateTime and UpdatePerson each come with a bool IsSearch flag passed beside the value;
        /// every other filter is passed as a nullable value or string on its own.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? AddModifyCancelId, Guid? PlanMonthDetailId, string AccountNumber, string Reason,
            string AddModifyCancelType, string Company, string ApplyNumber, int? AuditState, string Creator, DateTime? AddTime,
            int? DelSign, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo, new();
        DataTable GetList(string customerToken, Guid? AddModifyCancelId, Guid? PlanMonthDetailId, string AccountNumber, string Reason,
            string AddModifyCancelType, string Company, string ApplyNumber, int? AuditState, string Creator, DateTime? AddTime,
            int? DelSign, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, PageInfo pageInfo);
        /// <summary>
        /// 计划明细的未删除变更（列：PlanMonthDetailId, AddModifyCancelType）
        /// </summary>
        DataTable GetAMCPlanIds(string customerToken, List<Guid> planMonthDetailIds);
    }
}
