/*
 * Declares the data-access contract for application records. It offers CRUD, a generic filtered
 * Search and several DataTable queries, and every member takes a customerToken first.
 * AddTrinAppernticeInfo takes a master, an apprentice, an application and an array of plan stages
 * in one call, so related records reach the data layer together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice
{
    /// <summary>
    /// 数据访问接口:ApplicationInfo（导师带徒申请）
    /// </summary>
    public interface IApplicationInfo
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.ApplicationInfo model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.ApplicationInfo model);
        bool Delete(string customerToken, Guid ApplicationID);
        /// <summary>
        /// Search returns a typed list. T must derive from ApplicationInfo and have a parameterless
        /// constructor, and every filter parameter is nullable or a reference type.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ApplicationID, int? RelationType, int? YearInfo, string CompanyID, DateTime? TimeStart, DateTime? TimeEnd, string Purpose, int? Periods, int? AuditState, string Remark, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Apprentice.ApplicationInfo, new();
        DataTable GetValidPlanByDate(string customerToken, DateTime Begin, DateTime End);
        /// <summary>
        /// Returns an untyped DataTable rather than model objects. monthList and pageInfo are
        /// passed along with the other filters.
        /// </summary>
        DataTable GetTrainAppernticeList(string customerToken, bool IsAddList, string key, Guid? ApplicationID, string MasterUserName, string MasterUserNameInfo, string userNameInfo, string radioGroupCount, string AppUserName, string companyID, int? RelationType, DateTime? TimeStart, DateTime? TimeEnd, string Purpose, int? Periods, int? AuditState, string Remark, string creator, DateTime? add_time, string year, DateTime? update_time, string update_person, int? del_sign, string userType, string masterType, List<int> monthList, PageInfo pageInfo);
        bool AddTrinAppernticeInfo(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Master master, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Apprentice apprentice, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.ApplicationInfo applicetionInfo, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo[] planInfoList);
        DataTable GetCompanyList(string customerToken, string companyId, int? yearinfo, List<int> monthList, int? contractType, string userName, string radioGroupCount, PageInfo pageInfo);
    }
}
