/*
 * Static business layer for offline training records that forwards every call, together with the
 * customerToken, to one IOfflineTrain data-access object obtained from the DataAccess factory.
 * GetModel is built on Search filtered only by ID, and GetModelByCache puts GetModel behind the
 * in-process cache. Search and GetList take the same filters, each as a flag followed by its
 * value, and differ only in returning typed objects or a DataTable.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Profile;
using TortaVia.NetTrmp.TrainPlan.Model.Profile;
using System;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Profile
{
    /// <summary>
    /// OfflineTrain业务逻辑类
    /// </summary>
    public static class OfflineTrain
    {
        /// <summary>
        /// Created once when the class is first initialised, and shared by every call and thread
        /// that uses this class.
        /// </summary>
        private static readonly IOfflineTrain dal = DataAccess.CreatDalInstace<IOfflineTrain>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, Model.Profile.OfflineTrain model)
        {
            // Returns the data layer's result unchanged; a false result is what the offline import
            // reports as a save failure.
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, Model.Profile.OfflineTrain model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid ID)
        {
            return dal.Delete(customerToken, ID);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static Model.Profile.OfflineTrain GetModel(string customerToken, Guid ID)
        {
            // Only ID is passed, so every other filter keeps its default of not searching; the
            // first match is returned, and an empty result gives null.
            Model.Profile.OfflineTrain[] list = OfflineTrain.Search<Model.Profile.OfflineTrain>(customerToken, ID: ID);
            if (list.Length > 0)
                return list[0];
            else
                return null;
        }

        /// <summary>
        /// 缓存优化处理
        /// </summary>
        public static Model.Profile.OfflineTrain GetModelByCache(string customerToken,Guid ID)
        {
            // The cache key holds both customerToken and the ID, so a cached record is served only
            // to callers asking with the same customerToken and ID.
            string CacheKey = "OfflineTrainModel-" + customerToken + "-" + ID;
            // Example: token "t1" and an ID give the key "OfflineTrainModel-t1-" followed by the
            // ID in Guid's hyphenated form. The lambda ignores its key argument and reuses the
            // captured customerToken and ID, which the key already encodes.
            return ICacheExtend.GetOrAddCache<Model.Profile.OfflineTrain>(NetTrmpEnvironment.InProcessCache, CacheKey, key => OfflineTrain.GetModel(customerToken, ID));
        }

        /// <summary>
        /// 查询对象组
        /// </summary>
        public static T[] Search<T>(string customerToken,
                Guid? ID = null,
                    bool IsSearchUsername = false, string Username = null/*S*/,
                    bool IsSearchOfflineTrainName = false, string OfflineTrainName = null/*S*/,
                    bool IsSearchCountTerm = false, int? CountTerm = null/*N*/,
                    bool IsSearchClassHour = false, decimal? ClassHour = null/*N*/,
                    bool IsSearchStartTime = false, DateTime? StartTime = null/*D*/,
                    bool IsSearchStopTime = false, DateTime? StopTime = null/*D*/,
                    bool IsSearchUpdateTime = false, DateTime? UpdateTime = null/*D*/,
                    bool IsSearchDelSign = false, int? DelSign = null/*N*/,
                    bool IsSearchAddTime = false, DateTime? AddTime = null/*D*/,
                    bool IsSearchUpdater = false, string Updater = null/*S*/,
                    bool IsSearchEditFormId = false, Guid? EditFormId = null/*S*/,
                    bool IsSearchViewFormId = false, Guid? ViewFormId = null/*S*/,
                    bool IsSearchExtendData = false, string ExtendData = null/*S*/,
                    bool IsSearchCreator=false,string Creator=null,
                    bool IsSearchFinishGrade=false,float? FinishGrade=null,
            PageInfo pageInfo = null) where T : Model.Profile.OfflineTrain, new()
        {
            // Arguments go to the data layer strictly by position. Most neighbouring pairs share
            // types, such as a bool flag and a string value, so a swapped or misplaced argument
            // still compiles but filters on the wrong column. Keep this order the same as the
            // IOfflineTrain signature. ID has no flag of its own, and T may be any OfflineTrain
            // subtype with a parameterless constructor.
            return dal.Search<T>(customerToken, ID, IsSearchUsername, Username, IsSearchOfflineTrainName, OfflineTrainName, IsSearchCountTerm, CountTerm, IsSearchClassHour,
                ClassHour, IsSearchStartTime, StartTime, IsSearchStopTime, StopTime, IsSearchUpdateTime, UpdateTime, IsSearchDelSign, DelSign, IsSearchAddTime, AddTime,
                IsSearchUpdater, Updater, IsSearchEditFormId, EditFormId, IsSearchViewFormId, ViewFormId, IsSearchExtendData, ExtendData,
                IsSearchCreator, Creator, IsSearchFinishGrade, FinishGrade, pageInfo);
        }

        /// <summary>
        /// 查询数据列表
        /// </summary>
        public static DataTable GetList(string customerToken,
                    Guid? ID = null,
                    bool IsSearchUsername = false, string Username = null/*S*/,
                    bool IsSearchOfflineTrainName = false, string OfflineTrainName = null/*S*/,
                    bool IsSearchCountTerm = false, int? CountTerm = null/*N*/,
                    bool IsSearchClassHour = false, decimal? ClassHour = null/*N*/,
                    bool IsSearchStartTime = false, DateTime? StartTime = null/*D*/,
                    bool IsSearchStopTime = false, DateTime? StopTime = null/*D*/,
                    bool IsSearchUpdateTime = false, DateTime? UpdateTime = null/*D*/,
                    bool IsSearchDelSign = false, int? DelSign = null/*N*/,
                    bool IsSearchAddTime = false, DateTime? AddTime = null/*D*/,
                    bool IsSearchUpdater = false, string Updater = null/*S*/,
                    bool IsSearchEditFormId = false, Guid? EditFormId = null/*S*/,
                    bool IsSearchViewFormId = false, Guid? ViewFormId = null/*S*/,
                    bool IsSearchExtendData = false, string ExtendData = null/*S*/,
                    bool IsSearchCreator = false, string Creator = null,
                    bool IsSearchFinishGrade = false, float? FinishGrade = null,
            PageInfo pageInfo = null)
        {
           // Takes the same filters in the same positional order as Search but returns a DataTable
           // rather than typed records, so the same care over argument order applies.
           return dal.GetList(customerToken, ID, IsSearchUsername, Username, IsSearchOfflineTrainName, OfflineTrainName, IsSearchCountTerm, CountTerm, IsSearchClassHour,
               ClassHour, IsSearchStartTime, StartTime, IsSearchStopTime, StopTime, IsSearchUpdateTime, UpdateTime, IsSearchDelSign, DelSign, IsSearchAddTime, AddTime,
               IsSearchUpdater, Updater, IsSearchEditFormId, EditFormId, IsSearchViewFormId, ViewFormId, IsSearchExtendData, ExtendData,
               IsSearchCreator, Creator, IsSearchFinishGrade, FinishGrade, pageInfo);
        }

    }
}
