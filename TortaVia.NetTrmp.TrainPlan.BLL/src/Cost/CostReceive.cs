/*
 * Passes create, read, update, delete and query calls for cost-receive records straight to one
 * data-access object, adding only two pieces of logic on top. Every call carries a customer token
 * as its first argument, which is forwarded unchanged, so the data layer decides how records are
 * scoped by it. Single-record reads go through Search with only the Id set and take the first hit.
 * The cached read puts the process-wide in-memory cache in front of that lookup.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.IDAL.Cost;
using TortaVia.NetTrmp.TrainPlan.Model.Cost;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Cost
{
    /// <summary>
    /// DAL
    /// </summary>
    public static class CostReceive
    {
        /// <summary>
        /// Created once when the class is first used and shared by every call, since the class is
        /// static and keeps no other state.
        /// </summary>
        private static readonly ICostReceive dal = DataAccess.CreatDalInstace<ICostReceive>();

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken, Guid Id)
        {
            return dal.Exists(customerToken, Id);
        }

        /// <summary>
        /// 添加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive model)
        {
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid Id)
        {
            return dal.Delete(customerToken, Id);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive GetModel(string customerToken, Guid Id)
        {
            // Only the Id filter is set, so every other criterion stays null or false; if the data
            // layer returns several rows the first one wins, and an empty array gives null.
            TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive[] list = Search<TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive>(customerToken, Id);
            if (list.Length > 0)
                return list[0];
            else
                return null;
        }
        /// <summary>
        /// 得到一个对象实体缓存
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive GetModelByCache(string customerToken, Guid Id)
        {
            // The key holds the customer token and the Id, so each customer has its own cached
            // entry for an Id.
            string CacheKey = "CostReceiveModel-" + customerToken + "-" + Id;
            TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive objModel = TortaVia.NetTrmp.NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive;
            // A cache miss and an entry of another type both read as null here and fall through to
            // a fresh load.
            if (objModel == null)
            {
                objModel = GetModel(customerToken, Id);
                // Null results are not stored, so asking for an Id with no record goes to the data
                // layer on every call.
                if (objModel != null)
                    TortaVia.NetTrmp.NetTrmpEnvironment.InProcessCache.Insert(CacheKey, objModel);
            }
            return objModel;
        }
        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public static T[] Search<T>(string customerToken, Guid? Id = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, bool IsSearchUpdateUser = false, string UpdateUser = null, bool IsSearchUpdateTime = false, DateTime? UpdateTime = null, bool IsSearchYear = false, int? Year = null, bool IsSearchCost = false, decimal? Cost = null, bool IsSearchUsername = false, string Username = null, bool IsSearchRealName = false, string RealName = null, int? OrderNum = null, Guid? CostID = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive, new()
        {
            // Each IsSearch flag, its value and the paging info are handed over unchanged; the
            // constraint lets callers ask for a derived model type that has a parameterless
            // constructor.
            return dal.Search<T>(customerToken, Id, DeleteSign, Creator, CreateTime, IsSearchUpdateUser, UpdateUser, IsSearchUpdateTime, UpdateTime, IsSearchYear, Year, IsSearchCost, Cost, IsSearchUsername, Username, IsSearchRealName, RealName, OrderNum, CostID, pageInfo);
        }

        /// <summary>
        /// Takes the same filters as Search but returns the rows as a DataTable instead of typed
        /// models.
        /// </summary>
        public static DataTable GetList(string customerToken, Guid? Id = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, bool IsSearchUpdateUser = false, string UpdateUser = null, bool IsSearchUpdateTime = false, DateTime? UpdateTime = null, bool IsSearchYear = false, int? Year = null, bool IsSearchCost = false, decimal? Cost = null, bool IsSearchUsername = false, string Username = null, bool IsSearchRealName = false, string RealName = null, int? OrderNum = null, Guid? CostID = null, PageInfo pageInfo = null)
        {
            return dal.GetList(customerToken, Id, DeleteSign, Creator, CreateTime, IsSearchUpdateUser, UpdateUser, IsSearchUpdateTime, UpdateTime, IsSearchYear, Year, IsSearchCost, Cost, IsSearchUsername, Username, IsSearchRealName, RealName, OrderNum, CostID, pageInfo);
        }
    }
}
