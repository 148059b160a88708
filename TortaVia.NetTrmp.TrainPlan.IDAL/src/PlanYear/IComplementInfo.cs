/*
 * Declares one read-only, paged search over Model.PlanYear.ComplementInfo records; the interface
 * has no add, update or delete members, and results come back as an array of T.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear
{
    /// <summary>
    /// 数据访问接口:ComplementInfo
    /// </summary>
    public interface IComplementInfo
    {
        /// <summary>
        /// The list opens with plain nullable filters for the year detail, then switches to pairs
        /// in which each IsSearch bool sits directly before its value. The paired fields cover the
        /// month detail, add-modify-cancel, ImpID and PlanYearClear values and their audit states.
        /// Adding a pair out of place would bind positional arguments to the wrong flag.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? PlanYearDetailId, int? YearInfo, string LevelPlan, string CompanyType, string ClassName, string ClassCode, string Trainee, int? PYTerm, decimal? PYHour, int? PYTraineeCount, string HostUnitID, bool IsSearchPlanMonthDetailId, Guid? PlanMonthDetailId, bool IsSearchPMTerm, int? PMTerm, bool IsSearchPMHour, decimal? PMHour, bool IsSearchPMTraineeCount, int? PMTraineeCount, bool IsSearchPMAuditState, int? PMAuditState, bool IsSearchMonthInfo, int? MonthInfo, bool IsSearchAddModifyCancelId, Guid? AddModifyCancelId, bool IsSearchAddModifyCancelType, string AddModifyCancelType, bool IsSearchAMCAuditState, int? AMCAuditState, bool IsSearchImpID, Guid? ImpID, bool IsSearchIMPAuditState, int? IMPAuditState, bool IsSearchPlanYearClearId, Guid? PlanYearClearId, bool IsSearchCLRAuditState, int? CLRAuditState, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.ComplementInfo, new();
    }
}
