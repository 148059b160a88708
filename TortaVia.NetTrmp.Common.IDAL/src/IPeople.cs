/*
 * Data-access contract for the People table, keyed by Username. It covers existence and duplicate
 * checks, add, update and delete, two search forms, and queries by company, range, phone and
 * username lists. BLL People forwards Exists, Add, Update, Delete and the long Search to it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.Common.IDAL
{
    /// <summary>
    /// 数据访问接口：人员
    /// </summary>
    public interface IPeople
    {
        bool Exists(string Username);
        /// <summary>
        /// Besides workNo, the check takes a userId.
        /// </summary>
        bool ExistsWorkNo(string userId, string workNo);
        bool ExistsIDCard(string userId, string idCard);
        bool Add(TortaVia.NetTrmp.Common.Model.People model);
        bool Update(TortaVia.NetTrmp.Common.Model.People model);
        bool Delete(string Username);
        /// <summary>
        /// BLL People.Search forwards to this overload in the same parameter order, so the two
        /// signatures must stay aligned.
        /// </summary>
        DataTable Search(string Username, string Name, string Password, bool IsSearchIDCard, string IDCard, string Audited, string Company, bool IsSearchWorkNo, string WorkNo, bool IsSearchWorkType, bool IsWorkTypeNotNull, string WorkType, bool IsSearchDepartment, string Department, bool IsSearchJob, string Job, bool IsSearchEmail, string Email, bool IsSearchTelephone, string Telephone, bool IsSearchDegree, string Degree, bool IsSearchsex, string sex, bool IsSearchJoinTime, DateTime? JoinTime, bool IsSearchBornTime, DateTime? BornTime, DateTime? RegTime, bool IsSearchInfo, string Info, bool IsSearchNation, string Nation, bool IsSearchTrainManageType, int? TrainManageType, bool IsSearchTrainSkillType, int? TrainSkillType, bool IsSearchJobRank, string JobRank, bool IsSearchPositionRank, string PositionRank, bool IsSearchPositionLevel, string PositionLevel, bool IsSearchPositionSequence, string PositionSequence, bool IsSearchSubGroup, string SubGroup, bool IsSearchCompanyAttribute, int? CompanyAttribute, bool IsSearchLaborCategory, int? LaborCategory, bool IsSearchPhoto, Guid? Photo, string searchText, PageInfo pageInfo);
        /// <summary>
        /// The shorter search filters by text, company and position, with int audit and photo
        /// states; searchSubCompanyUsers widens it to sub-companies.
        /// </summary>
        DataTable Search(string userText, string companyId, string position, int audit, int formalPhoto, bool searchSubCompanyUsers, PageInfo pageInfo);
        DataTable DirectShareSelectionSearch(string companyId, string searchText, bool searchSubCompanyUsers, PageInfo pageInfo);
        int GetPeopleNumByRange(string sCompanyID_Range);
        DataTable GetManagerList(string companyId, string userText, PageInfo pageInfo);
        /// <summary>
        /// includeSubCompany widens the count beyond the company itself.
        /// </summary>
        int GetCountByCompanyId(string companyId, int auditState, bool includeSubCompany);
        /// <summary>
        /// Returns an int.
        /// </summary>
        int ResetAuditState(string companyId, int auditState);
        DataTable GetPeopleListByUsernameAndCompanyID(string sUsername, string sCompanyID);
        /// <summary>
        /// Looks up a list of usernames in one call.
        /// </summary>
        DataTable GetPeopleInfos(List<string> Usernames);
        DataTable GetPeopleFromUsernameOrWorkNo(string UsernameOrWorkNo);
        DataTable GetUserNameAndCompanyMsg(string searchText , string companyId);
        DataTable GetPeopleByPhone(string phone);
        DataTable GetPeoplesByCompany(string companyId);
    }
}
