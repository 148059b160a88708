/*
 * Declares exists, add, update, delete and a paged search for Model.PlanYear.InterviewRecord rows,
 * each identified by an InterviewId GUID, with customerToken first on every member.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear
{
    /// <summary>
    /// 数据访问接口:InterviewRecord
    /// </summary>
    public interface IInterviewRecord
    {
        bool Exists(string customerToken, Guid InterviewId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.InterviewRecord model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.InterviewRecord model);
        bool Delete(string customerToken, Guid InterviewId);
        /// <summary>
        /// Returns List&lt;T&gt;, not an array. PlanYearId comes after DelSign and just before
        /// pageInfo rather than next to InterviewId, so positional calls must follow that order.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? InterviewId, string ClassName, string Remarks, int? AuditState, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, Guid? PlanYearId, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.InterviewRecord, new();
    }
}
