/*
 * Declares data access for Model.PlanMonth.Publish records, keyed by a PublishID with an optional
 * PlanMonthDetailId. Every member takes a customerToken first. Besides single-record exists, add,
 * update, delete and two searches, it has members that take GUID collections: InsertBatch with the
 * current user name, CheckHasClassCode, and GetPublishedIds, which returns a DataTable.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth
{
    /// <summary>
    /// 数据访问接口:Publish
    /// </summary>
    public interface IPublish
    {
        bool Exists(string customerToken, Guid PublishID, Guid? PlanMonthDetailId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Publish model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Publish model);
        bool Delete(string customerToken, Guid PublishID, Guid? PlanMonthDetailId);
        /// <summary>
        /// UpdateTime and UpdatePerson each follow a bool IsSearch flag, while the other filters
        /// are plain nullable values; GetList repeats this list in the same order but returns a
        /// DataTable.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? PublishID, Guid? PlanMonthDetailId, string Creator, int? DelSign, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, PageInfo pageInfo) where T : TrainPlan.Model.PlanMonth.Publish, new();
        System.Data.DataTable GetList(string customerToken, Guid? PublishID, Guid? PlanMonthDetailId, string Creator, int? DelSign, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, PageInfo pageInfo);
        /// <summary>
        /// Accepts any IEnumerable&lt;Guid&gt;, whereas CheckHasClassCode and GetPublishedIds
        /// require a List&lt;Guid&gt;, so a query result can be passed here directly but must be
        /// turned into a list for those two.
        /// </summary>
        bool InsertBatch(string customerToken, IEnumerable<Guid> pmdid_list,string sCurUserName);
        /// <summary>
        /// Returns one bool for the whole list rather than a result per ID.
        /// </summary>
        bool CheckHasClassCode(string customerToken, List<Guid> pydid_list);
        /// <summary>
        /// Returns a DataTable whose columns this signature does not fix.
        /// </summary>
        System.Data.DataTable GetPublishedIds(string customerToken, List<Guid> planMonthDetailIds);
    }
}
