/*
 * Declares add, update, delete and a paged search for Model.PlanYear.PlanYearTimes rows, which
 * carry start and end times for a year plan detail, plus a member that adds times from a whole
 * detail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear
{
    /// <summary>
    /// 数据访问接口:PlanYearTimes
    /// </summary>
    public interface IPlanYearTimes
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearTimes model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearTimes model);
        bool Delete(string customerToken, Guid PlanYearTimeId);
        List<T> Search<T>(string customerToken,Guid? PlanYearTimeId,Guid? PlanYearDetailId,DateTime? StartTime,DateTime? EndTime,PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearTimes, new();
        /// <summary>
        /// Takes a PlanYearDetail model rather than a PlanYearTimes model, so the caller hands over
        /// the detail instead of individual time rows.
        /// </summary>
        bool AddPlanyearTimes(string customerToken, PlanYearDetail planyear_detail_model);
    }
}
