/*
 * Declares data access for plan scheme detail rows through the PlanSchemeDetailModel alias.
 * Besides add, update, delete and a typed search, it returns a count of details under one scheme
 * and a paged statistics DataTable. The statistics are filtered by company, year, company type and
 * level plan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.NetTrmp.Common.Model;
using PlanSchemeDetailModel = TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanSchemeDetail;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear
{
    /// <summary>
    /// 数据访问接口:PlanSchemeDetail
    /// </summary>
    public interface IPlanSchemeDetail
    {
        bool Add(string customerToken, PlanSchemeDetailModel model);
        bool Update(string customerToken, PlanSchemeDetailModel model);
        bool Delete(string customerToken, Guid PlanSchemeDetailId);
        /// <summary>
        /// Nullable&lt;Guid&gt;, Nullable&lt;DateTime&gt; and Nullable&lt;int&gt; are the same
        /// types as Guid?, DateTime? and int? elsewhere. sSearchText is an extra string placed
        /// after the audit columns and before pageInfo.
        /// </summary>
        List<T> Search<T>(string customerToken, Nullable<Guid> PlanSchemeDetailId, Nullable<Guid> PlanSchemeId, string Name, string ApplyUnitId, string ImpleUnitId, Nullable<Guid> FileId, string Remark, string Creator, Nullable<DateTime> AddTime, Nullable<int> DelSign, Nullable<DateTime> UpdateTime, string UpdatePerson, string sSearchText, PageInfo pageInfo) where T : PlanSchemeDetailModel, new();
        /// <summary>
        /// Takes a single required scheme ID and returns an int.
        /// </summary>
        int GetPlanSchemeDetailSumNum(string customerToken, Guid gPlanSchemeID);
        /// <summary>
        /// Here YearInfo is a plain int and must be supplied, unlike the nullable filters of
        /// Search, and the result is a DataTable rather than typed models.
        /// </summary>
        DataTable GetPsStatisticList(string customerToken, string CompanyID, int YearInfo, string CompanyType, string LevelPlan, string sSrchText, PageInfo pageInfo);
    }
}
