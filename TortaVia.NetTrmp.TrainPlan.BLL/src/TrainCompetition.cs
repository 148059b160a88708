/*
 * Business-layer access to training competition records. Add, update, delete, search, list and
 * competition-ID calls are forwarded to a data-access object from the DAL factory, and each call
 * is scoped by a customer token. Single records can be read through an in-process cache keyed by
 * token and ID. Update and Delete remove that same key, so the next cached read reloads from the
 * database. GetModel reads through Search with only the ID set, and GetCompetitionIds skips the
 * database when it has no user names to look up.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Profile;
using TortaVia.NetTrmp.TrainPlan.Model.Profile;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.Logger;
using TrainCompetitionModel = TortaVia.NetTrmp.TrainPlan.Model.Profile.TrainCompetition;

namespace TortaVia.NetTrmp.TrainPlan.BLL
{
    /// <summary>
    /// 训练比赛管理
    /// </summary>
    public static class TrainCompetition
    {
        #region 变量
        /// <summary>
        /// Created once, when the class is first used, and shared by every call. The concrete type
        /// is decided by DataAccess.CreatDalInstace.
        /// </summary>
        private static readonly ITrainCompetition dal = DataAccess.CreatDalInstace<ITrainCompetition>();
        #endregion

        #region 函数
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="model">实体</param>
        /// <returns>操作是否成功</returns>
        public static bool Add(string customerToken, TrainCompetitionModel model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="model">实体</param>
        /// <returns>操作是否成功</returns>
        public static bool Update(string customerToken, TrainCompetitionModel model)
        {
            bool result = dal.Update(customerToken, model);
            // The entry is removed after the write, whatever its result, using the same key format
            // as GetModelByCache. If either format changes without the other, updated records stay
            // stale in the cache.
            NetTrmpEnvironment.InProcessCache.Remove("TrainCompetitionModel-" + customerToken + "-" + model.ID);
            return result;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="ID">主键</param>
        /// <returns>操作是否成功</returns>
        public static bool Delete(string customerToken, Guid ID)
        {
            bool result = dal.Delete(customerToken, ID);
            // Same eviction as in Update, again after the DAL call and whatever its result.
            NetTrmpEnvironment.InProcessCache.Remove("TrainCompetitionModel-" + customerToken + "-" + ID);
            return result;
        }

        /// <summary>
        /// 获取实体对象
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="ID">主键</param>
        /// <returns>实体对象</returns>
        public static TrainCompetitionModel GetModel(string customerToken, Guid ID)
        {
            // Only the ID filter is passed, so every other filter keeps its default value.
            TrainCompetitionModel[] models = Search<TrainCompetitionModel>(customerToken, ID);
            // If the search returns nothing, the result is null. If it returns several rows, the
            // first in the DAL's order is used.
            if (models.Length > 0) return models[0];
            return null;
        }

        /// <summary>
        /// 获得实体缓存
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="ID">主键</param>
        /// <returns>实体对象</returns>
        public static TrainCompetitionModel GetModelByCache(string customerToken, Guid ID)
        {
            // The key holds the customer token and the ID, so each customer has its own entry.
            string CacheKey = "TrainCompetitionModel-" + customerToken + "-" + ID;
            // On a miss the factory calls GetModel, so filling the cache costs one Search. The
            // entry stays in place until Update or Delete removes that key.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey, key => GetModel(customerToken, ID));
        }

        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="pageInfo">分页信息</param>
        /// <param name="ID">主键</param>
        /// <param name="Username">姓名</param>
        /// <param name="MatchTime">时间</param>
        /// <param name="Result">结果</param>
        /// <param name="MatchName">名称</param>
        /// <param name="CompanyAddress">地点</param>
        /// <param name="IsSearchCreator">是否查询Creator</param>
        /// <param name="Creator">创建人</param>
        /// <param name="IsSearchUpdateTime">是否查询UpdateTime</param>
        /// <param name="UpdateTime">更新时间</param>
        /// <param name="DelSign">删除标识</param>
        /// <param name="IsSearchAddTime">是否查询AddTime</param>
        /// <param name="AddTime">添加时间</param>
        /// <param name="IsSearchUpdater">是否查询Updater</param>
        /// <param name="Updater">更新人</param>
        /// <param name="IsSearchEditFormId">是否查询EditFormId</param>
        /// <param name="EditFormId">编辑窗体模板ID</param>
        /// <param name="IsSearchViewFormId">是否查询ViewFormId</param>
        /// <param name="ViewFormId">查看窗体模板ID</param>
        /// <param name="IsSearchExtendData">是否查询ExtendData</param>
        /// <param name="ExtendData">扩展数据</param>
        /// <returns>实体列表</returns>
        public static T[] Search<T>(string customerToken, Guid? ID = null, string Username = null,
            bool IsSearchMatchTime = false, DateTime? MatchTime = null, bool IsSearchResult = false, string Result = null, string MatchName = null, string CompanyAddress = null,
             bool IsSearchCreator = false, string Creator = null,
            bool IsSearchUpdateTime = false, DateTime? UpdateTime = null, int? DelSign = null,
            bool IsSearchAddTime = false, DateTime? AddTime = null,
            bool IsSearchUpdater = false, string Updater = null,
            bool IsSearchEditFormId = false, Guid? EditFormId = null, bool IsSearchViewFormId = false, Guid? ViewFormId = null, bool IsSearchExtendData = false, string ExtendData = null, PageInfo pageInfo = null) where T : TrainCompetitionModel, new()
        {
            // Forwards every argument in declared order, with each IsSearch flag passed just
            // before its value. The type constraint lets callers ask the DAL for types derived
            // from the model.
            return dal.Search<T>(customerToken, ID, Username, IsSearchMatchTime, MatchTime, IsSearchResult, Result, MatchName, CompanyAddress, IsSearchCreator, Creator,
                IsSearchUpdateTime, UpdateTime, DelSign,
                IsSearchAddTime, AddTime,
                IsSearchUpdater, Updater,
                IsSearchEditFormId, EditFormId, IsSearchViewFormId, ViewFormId, IsSearchExtendData, ExtendData, pageInfo);
        }

        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="pageInfo">分页信息</param>
        /// <returns>实体列表</returns>
        public static DataTable GetList(string customerToken, Guid? ID = null, string Username = null,
            bool IsSearchMatchTime = false, DateTime? MatchTime = null, bool IsSearchResult = false, string Result = null, string MatchName = null, string CompanyAddress = null,
            bool IsSearchCreator = false, string Creator = null,
            bool IsSearchUpdateTime = false, DateTime? UpdateTime = null, int? DelSign = null,
            bool IsSearchAddTime = false, DateTime? AddTime = null,
            bool IsSearchUpdater = false, string Updater = null,
            bool IsSearchEditFormId = false, Guid? EditFormId = null, bool IsSearchViewFormId = false, Guid? ViewFormId = null, bool IsSearchExtendData = false, string ExtendData = null, PageInfo pageInfo = null)
        {
            // Takes the same filter list as Search but returns a DataTable rather than typed
            // models.
            return dal.GetList(customerToken, ID, Username, IsSearchMatchTime, MatchTime, IsSearchResult, Result, MatchName, CompanyAddress, IsSearchCreator, Creator,
                IsSearchUpdateTime, UpdateTime, DelSign,
                IsSearchAddTime, AddTime,
                IsSearchUpdater, Updater,
                IsSearchEditFormId, EditFormId, IsSearchViewFormId, ViewFormId, IsSearchExtendData, ExtendData, pageInfo);
        }

        /// <summary>
        /// 获取教练员参与比赛id
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="userNames">用户名列表</param>
        /// <param name="begin">开始时间</param>
        /// <param name="end">结束时间</param>
        /// <returns>比赛id列表</returns>
        public static DataTable GetCompetitionIds(string customerToken, List<string> userNames, DateTime? begin = null, DateTime? end = null)
        {
            // Starts as an empty table with no columns. This is what callers get when there are no
            // names to look up.
            DataTable dt = new DataTable();
            // The DAL is queried only when at least one user name is given. A null or empty list
            // returns the empty table and never reaches the database.
            if (userNames != null && userNames.Count > 0)
            {
                dt = dal.GetCompetitionIds(customerToken, userNames, begin, end);
            }

            return dt;
        }

        #endregion
    }
}
