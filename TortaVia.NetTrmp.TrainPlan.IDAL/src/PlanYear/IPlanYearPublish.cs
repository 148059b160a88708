using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear
{
    /// <summary>
    /// 数据访问接口:PlanYearPublish
    /// </summary>
    public interface IPlanYearPublish
    {
        /// <summary>
        /// Declares add, update, delete, a paged search and list-based batch members for
        /// Model.PlanYear.PlanYearPublish records. Each record ties to a year plan detail through
        /// PlanYearDetailId. Every member takes customerToken first.
        /// </summary>
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearPublish model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearPublish model);
        bool Delete(string customerToken, Guid PlanYearPublishId);
        List<T> Search<T>(string customerToken, Guid? PlanYearPublishId, Guid? PlanYearDetailId, string Creator, Int32? DelSign, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearPublish, new();
        /// <summary>
        /// Takes a List&lt;Guid&gt;, whereas the month-level IPublish.InsertBatch accepts any
        /// IEnumerable&lt;Guid&gt;; both also take the current user name.
        /// </summary>
        bool InsertBatch(string customerToken, List<Guid> pydid_list,string sCurUserName);
        bool CheckHasClassCode(string customerToken, List<Guid> pydid_list);
        /// <summary>
        /// Takes a list of year detail IDs and returns a DataTable, matching the month-level
        /// GetPublishedIds in shape.
        /// </summary>
        DataTable GetPublishedIds(string customerToken, List<Guid> planYearDetailIds);
    }
}
