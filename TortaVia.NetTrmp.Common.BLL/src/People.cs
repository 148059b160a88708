/*
 * Business-layer access to the People table. It wraps the IPeople data layer and adds an
 * in-process cache of person models keyed by username. Reads go GetModelByCache → GetModel →
 * SqlHelper, and the name, company and company-name helpers all use that cached path. Update and
 * Delete remove the cached entry after writing, so the next cached read reloads the row. Add needs
 * no removal, because lookups that find nobody are never cached.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.DBUtility;
using TortaVia.NetTrmp.Common.IDAL;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.Common.BLL
{
    /// <summary>
    /// 人员（主数据库表 People）
    /// </summary>
    public static class People
    {
        /// <summary>
        /// One data-layer instance, created once and shared by every caller of this static class.
        /// </summary>
        private static readonly IPeople dal = new TortaVia.NetTrmp.Common.SQLServerDAL.People();

        /// <summary>
        /// Every cache read, insert and removal in this class builds its key here, so all of them
        /// stay in step; changing the prefix changes them together.
        /// </summary>
        private static string CacheKey(string username) => "CommonPeopleModel-" + username;

        /// <summary>
        /// 是否存在该用户
        /// </summary>
        public static bool Exists(string username)
        {
            return dal.Exists(username);
        }

        /// <summary>
        /// 增加一个人员
        /// </summary>
        public static bool Add(Model.People model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新一个人员（同时清除其缓存）
        /// </summary>
        public static bool Update(Model.People model)
        {
            bool result = dal.Update(model);
            // The entry is removed whatever dal.Update returned. When no cache is configured
            // (InProcessCache is null) the step is skipped.
            NetTrmpEnvironment.InProcessCache?.Remove(CacheKey(model.Username));
            return result;
        }

        /// <summary>
        /// 删除一个人员（同时清除其缓存）
        /// </summary>
        public static bool Delete(string username)
        {
            bool result = dal.Delete(username);
            // Removing the entry after the delete keeps GetModelByCache from returning a person
            // who no longer exists.
            NetTrmpEnvironment.InProcessCache?.Remove(CacheKey(username));
            return result;
        }

        /// <summary>
        /// 按用户名取人员，不存在时为 null
        /// </summary>
        public static Model.People GetModel(string username)
        {
            // Null, empty or blank usernames return null without a query.
            if (string.IsNullOrWhiteSpace(username)) return null;
            // This query goes straight to SqlHelper, not through dal. The parameter is typed
            // VarChar(20).
            var table = SqlHelper.ExecuteDataTable("select * from People where Username=@Username",
                new[] { new SqlParameter("@Username", SqlDbType.VarChar, 20) { Value = username } });
            // Only the first row is mapped. A missing user gives null, which GetModelByCache
            // relies on to skip caching.
            return table.Rows.Count == 0 ? null : ModelMapper.ToModel<Model.People>(table.Rows[0]);
        }

        /// <summary>
        /// 按用户名取人员（进程内缓存）；不存在的不缓存
        /// </summary>
        public static Model.People GetModelByCache(string username)
        {
            if (string.IsNullOrWhiteSpace(username)) return null;
            var cache = NetTrmpEnvironment.InProcessCache;
            // With no cache configured, cache is null, model stays null, and every call falls
            // through to the database.
            var model = cache?.Get(CacheKey(username)) as Model.People;
            if (model == null)
            {
                model = GetModel(username);
                // Only people that were found are inserted. A username that does not exist yet is
                // looked up again on the next call, so a later Add is seen at once.
                if (model != null && cache != null) cache.Insert(CacheKey(username), model);
            }
            return model;
        }

        /// <summary>
        /// 用户姓名；用户不存在时为空串
        /// </summary>
        public static string GetPeopleNameByUsername(string username)
        {
            // An unknown or blank username gives "" instead of null.
            return GetModelByCache(username)?.Name ?? "";
        }

        /// <summary>
        /// 多个用户的姓名：usernames 按 separator 分隔，姓名以 "," 连接；不存在的用户略去
        /// </summary>
        public static string GetPeopleNames(string usernames, char separator = ',')
        {
            if (string.IsNullOrWhiteSpace(usernames)) return "";
            // Each piece is trimmed and looked up through the cache, and unknown users are
            // dropped. Example: "u1; u2;;x" with separator ';' becomes u1, u2 and x; if x does not
            // exist the result is "name1,name2". The empty piece between the two semicolons is
            // removed by RemoveEmptyEntries.
            return string.Join(",", usernames.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries)
                .Select(u => GetModelByCache(u.Trim())?.Name).Where(n => !string.IsNullOrEmpty(n)));
        }

        /// <summary>
        /// 用户所在机构ID；用户不存在时为 null
        /// </summary>
        public static string GetCompanyIDByUsername(string username)
        {
            // Null both when the user is unknown and when the user's Company column is null.
            return GetModelByCache(username)?.Company;
        }

        /// <summary>
        /// 用户所在机构名称；withParent 时带上级机构名称
        /// </summary>
        public static string GetCompanyNameByUsername(string username, bool withParent = true)
        {
            string companyId = GetCompanyIDByUsername(username);
            // companyId may be null here and is passed on as it is; withParent picks which Company
            // lookup builds the name.
            return withParent ? Company.GetCompanyNameWithParent(companyId) : Company.GetCompanyNameByID(companyId);
        }

        /// <summary>
        /// 人员信息的解码。人员表中的证件号以明文保存（Model.People 的 IDCard 与 RealIDCard 为同一值），
        /// 原样返回。
        /// </summary>
        public static string UserInfoDecode(string value)
        {
            // The value is returned unchanged.
            return value;
        }

        /// <summary>
        /// 人员查询（条件同数据访问层 People.Search，未给的条件不参与）
        /// </summary>
        public static DataTable Search(string Username = null, string Name = null, string Password = null, bool IsSearchIDCard = false, string IDCard = null, string Audited = null, string Company = null, bool IsSearchWorkNo = false, string WorkNo = null, bool IsSearchWorkType = false, bool IsWorkTypeNotNull = false, string WorkType = null, bool IsSearchDepartment = false, string Department = null, bool IsSearchJob = false, string Job = null, bool IsSearchEmail = false, string Email = null, bool IsSearchTelephone = false, string Telephone = null, bool IsSearchDegree = false, string Degree = null, bool IsSearchsex = false, string sex = null, bool IsSearchJoinTime = false, DateTime? JoinTime = null, bool IsSearchBornTime = false, DateTime? BornTime = null, DateTime? RegTime = null, bool IsSearchInfo = false, string Info = null, bool IsSearchNation = false, string Nation = null, bool IsSearchTrainManageType = false, int? TrainManageType = null, bool IsSearchTrainSkillType = false, int? TrainSkillType = null, bool IsSearchJobRank = false, string JobRank = null, bool IsSearchPositionRank = false, string PositionRank = null, bool IsSearchPositionLevel = false, string PositionLevel = null, bool IsSearchPositionSequence = false, string PositionSequence = null, bool IsSearchSubGroup = false, string SubGroup = null, bool IsSearchCompanyAttribute = false, int? CompanyAttribute = null, bool IsSearchLaborCategory = false, int? LaborCategory = null, bool IsSearchPhoto = false, Guid? Photo = null, string searchText = null, PageInfo pageInfo = null)
        {
            // Pure pass-through: every argument goes to the data layer in the same order, so the
            // two signatures must change together.
            return dal.Search(Username, Name, Password, IsSearchIDCard, IDCard, Audited, Company, IsSearchWorkNo, WorkNo, IsSearchWorkType, IsWorkTypeNotNull, WorkType, IsSearchDepartment, Department, IsSearchJob, Job, IsSearchEmail, Email, IsSearchTelephone, Telephone, IsSearchDegree, Degree, IsSearchsex, sex, IsSearchJoinTime, JoinTime, IsSearchBornTime, BornTime, RegTime, IsSearchInfo, Info, IsSearchNation, Nation, IsSearchTrainManageType, TrainManageType, IsSearchTrainSkillType, TrainSkillType, IsSearchJobRank, JobRank, IsSearchPositionRank, PositionRank, IsSearchPositionLevel, PositionLevel, IsSearchPositionSequence, PositionSequence, IsSearchSubGroup, SubGroup, IsSearchCompanyAttribute, CompanyAttribute, IsSearchLaborCategory, LaborCategory, IsSearchPhoto, Photo, searchText, pageInfo);
        }
    }
}
