/*
 * Static business-layer wrapper that forwards salary receive record operations to one
 * ISalaryReceive data-access instance, plus a hand-written cache-aside read. GetModelByCache
 * checks the in-process cache first and calls GetModel only on a miss. GetModel searches by id and
 * takes the first row.
 */
using System;
using System.Xml.Serialization;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Cost;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.DALFactory;

namespace TortaVia.NetTrmp.TrainPlan.BLL
{
    /// <summary>
    /// 工资发放 业务实体类
    /// </summary>
    public static class SalaryReceive
    {
        /// <summary>
        /// Built once, on first use of the class, and shared by every customer; the token is passed
        /// per call.
        /// </summary>
        private static readonly ISalaryReceive dal = DataAccess.CreatDalInstace<ISalaryReceive>();
        public static bool Exists(string customerToken,System.Guid Id)
        {
            return dal.Exists(customerToken,Id);
        }

        public static bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Cost.SalaryReceive model)
        {
            return dal.Add(customerToken,model);
        }

        public static bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Cost.SalaryReceive model)
        {
            return dal.Update(customerToken,model);
        }

        public static bool Delete(string customerToken,System.Guid Id)
        {
            return dal.Delete(customerToken,Id);
        }

        public static TortaVia.NetTrmp.TrainPlan.Model.Cost.SalaryReceive GetModel(string customerToken,System.Guid Id)
        {
            // Only Id is set and every IsSearch flag stays false; an empty result returns null.
            var modelList = Search<TortaVia.NetTrmp.TrainPlan.Model.Cost.SalaryReceive>(customerToken,Id:Id);
            if (modelList.Length <= 0) return null;

            return modelList[0];
        }

		public static TortaVia.NetTrmp.TrainPlan.Model.Cost.SalaryReceive GetModelByCache(string customerToken,System.Guid Id)
        {
            string CacheKey = "SalaryReceiveModel-" + customerToken + "-" + Id;
            // The key "SalaryReceiveModel-<customerToken>-<Id>" holds the customer token, so each
            // customer has its own cached model for that Id.
            TortaVia.NetTrmp.TrainPlan.Model.Cost.SalaryReceive model = TortaVia.NetTrmp.NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TortaVia.NetTrmp.TrainPlan.Model.Cost.SalaryReceive;
            // A miss, or a cached value of another type that the as cast turns into null, leads to
            // a database read.
            if (model == null)
            {
                model = GetModel(customerToken,Id);
                // Null results are not inserted, so an id with no record is looked up again on
                // every call.
                if (model != null)
					TortaVia.Cache.ICacheExtend.Insert(TortaVia.NetTrmp.NetTrmpEnvironment.InProcessCache,CacheKey, model);
            }
            return model;
        }

        public static T[] Search<T>(string customerToken, System.Guid? Id = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, bool IsSearchUpdateUser = false, string UpdateUser = null, bool IsSearchUpdateTime = false, DateTime? UpdateTime = null, bool IsSearchYear = false, int? Year = null, bool IsSearchCost = false, decimal? Cost = null, bool IsSearchUsername = false, string Username = null, bool IsSearchRealName = false, string RealName = null, bool IsSearchOrderNum = false, int? OrderNum = null, bool IsSearchCostID = false, System.Guid? CostID = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Cost.SalaryReceive,new ()
          {
          	// Arguments reach the data layer in the same order, each IsSearch flag next to its
          	// value.
          	return dal.Search<T>(customerToken, Id, DeleteSign, Creator, CreateTime, IsSearchUpdateUser, UpdateUser, IsSearchUpdateTime, UpdateTime, IsSearchYear, Year, IsSearchCost, Cost, IsSearchUsername, Username, IsSearchRealName, RealName, IsSearchOrderNum, OrderNum, IsSearchCostID, CostID, pageInfo);
          }
        
        
    }
}
