/*
 * Declares CostInfo data access: existence, add, update, delete and a paged search. It also
 * declares six DataTable report queries over costs. Their parameter order differs:
 * GetTeacherCostTable takes userName and recordState before its dates. GetFinalCost takes
 * trainType, then dates, then userName and recordState. The four remaining reports share
 * beginTime, endTime, userName, recordState.
 */
using System;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using CostInfoModel = TortaVia.NetTrmp.TrainPlan.Model.Cost.CostInfo;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Cost
{
    /// <summary>
    /// 数据访问接口:CostInfo（费用申请）及费用汇总的数据源
    /// </summary>
    public interface ICostInfo
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, CostInfoModel model);
        bool Update(string customerToken, CostInfoModel model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// ProjType is a string filter here. Year, ProjName and ReceivePeople come last, after
        /// ExtendData, without IsSearch flags. Most other fields come as a flag and value pair that
        /// must stay together.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, string ProjType, string Company, string CompanyName, DateTime? RegistTime, bool IsSearchCost, decimal? Cost, bool IsSearchPeopleType, string PeopleType, bool IsSearchApplyUsername, string ApplyUsername, bool IsSearchApplyName, string ApplyName, bool IsSearchContent, string Content, bool IsSearchAuditState, int? AuditState, string Creator, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, int? DelSign, Guid? ViewFormId, Guid? EditFormId, bool IsSearchExtendData, string ExtendData, int? Year, string ProjName, string ReceivePeople, PageInfo pageInfo) where T : CostInfoModel, new();
        /// <summary>教师课酬（培训班课程）</summary>
        DataTable GetTeacherCostTable(string customerToken, string trainType, string userName, int? recordState, DateTime? beginTrainingTime, DateTime? endTrainingTime);
        /// <summary>培训班费用</summary>
        DataTable GetFinalCost(string customerToken, string trainType, DateTime? beginTime, DateTime? endTime, string userName, int? recordState);
        /// <summary>外训费用（按人员）</summary>
        DataTable GetOutCostTable(string customerToken, DateTime? beginTime, DateTime? endTime, string userName, int? recordState);
        /// <summary>外训费用（带培训项目名称）</summary>
        DataTable GetOutCostInfoTable(string customerToken, DateTime? beginTime, DateTime? endTime, string userName, int? recordState);
        /// <summary>外训转化评价</summary>
        DataTable GetOutConvertTable(string customerToken, DateTime? beginTime, DateTime? endTime, string userName, int? recordState);
        /// <summary>审核通过的费用申请</summary>
        DataTable GetFeeApplication(string customerToken, DateTime? beginTime, DateTime? endTime, string userName, int? recordState);
    }
}
