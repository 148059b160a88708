/*
 * Business-layer access to the cost records of training employees. Each method forwards to one
 * shared data-access object, GetModel narrows Search to one id, and GetModelByCache caches that
 * result in-process. Update and Delete call the data layer first and then drop the cached entry,
 * so their key must match the one GetModelByCache builds. GetRealCost returns the data layer's
 * figure for one employee record.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOut
{
	///<summary>
	/// TrainOutCost
	///</summary>
	public static class TrainOutCost
	{
		/// <summary>
		/// Created once by the data-access factory on first use of the class and shared by every
		/// method.
		/// </summary>
		private static readonly ITrainOutCost dal = DataAccess.CreatDalInstace<ITrainOutCost>();
		
		///<summary>
		/// 是否存在该记录
		///</summary>
		///<param name="TrainOutCostId"></param>
		///<returns>是否存在</returns>
        public static bool Exists(string customerToken, Guid TrainOutCostId)
		{
			return dal.Exists(customerToken, TrainOutCostId);
		}

		///<summary>
		/// 增加一条数据
		///</summary>
        public static bool Add(string customerToken, Model.TrainOut.TrainOutCost model)
		{
			// Adding does not touch the cache; only Update and Delete clear entries.
			return dal.Add(customerToken, model);
		}

		///<summary>
		/// 更新一条数据
		///</summary>
        public static bool Update(string customerToken, Model.TrainOut.TrainOutCost model)
		{
			bool result = dal.Update(customerToken, model);
			// The entry is removed after the update whatever its result, so the next cached read
			// reloads through GetModel.
			NetTrmpEnvironment.InProcessCache.Remove("TrainOutCostModel-" + model.TrainOutCostId);
			return result;
		}

		///<summary>
		/// 删除一条数据
		///</summary>
        public static bool Delete(string customerToken, Guid TrainOutCostId)
		{
			bool result = dal.Delete(customerToken, TrainOutCostId);
			// Same order as Update: delete first, then clear the entry, regardless of whether the
			// delete succeeded.
			NetTrmpEnvironment.InProcessCache.Remove("TrainOutCostModel-" + TrainOutCostId);
			return result;
		}
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static Model.TrainOut.TrainOutCost GetModel(string customerToken, Guid TrainOutCostId)
        {
            // Only the cost id filter is set, so a unique id gives zero or one item.
            var list = Search<Model.TrainOut.TrainOutCost>(customerToken, TrainOutCostId);

            // A missing id returns null instead of throwing.
            return list.Count > 0 ? list[0] : null;
        }
        /// <summary>
        /// 得到线程池中缓存的数据
        /// </summary>
        public static Model.TrainOut.TrainOutCost GetModelByCache(string customerToken, Guid TrainOutCostId)
        {

            // The key holds only the cost id, so customers share entries; Update and Delete clear
            // it.
            string cacheKey = "TrainOutCostModel-" + TrainOutCostId;
            // This is the static call form of the GetOrAddCache extension method, the same as
            // calling it on the cache instance; on a miss, GetModel runs and its result is stored.
            return TortaVia.Cache.ICacheExtend.GetOrAddCache(NetTrmpEnvironment.InProcessCache , cacheKey, key => GetModel(customerToken,TrainOutCostId));

        }

        ///<summary>
        /// 列出全表记录
        ///</summary>
        public static List<T> Search<T>(string customerToken, Guid? TrainOutCostId = null, Guid? TrainOutEmpInfoId = null, Guid? CostTypeId = null, decimal? Cost = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo=null) where T : Model.TrainOut.TrainOutCost, new()
        {
            // Filters left null are forwarded as null; TrainOutEmpInfoId and CostTypeId narrow the
            // search to one employee record or cost type.
            return dal.Search<T>(customerToken, TrainOutCostId, TrainOutEmpInfoId, CostTypeId, Cost, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }

        #region 功能
        /// <summary>
        /// 得到外训的实际费用
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="Username"></param>
        /// <param name="TrainOutEmpInfoId"></param>
        /// <returns></returns>
        public static int GetRealCost(string customerToken, string Username, Guid TrainOutEmpInfoId)
        {
         // Username and the employee record id are passed unchanged, and the int from the data
         // layer is returned as is.
         return dal.GetRealCost(customerToken, Username, TrainOutEmpInfoId);
        }
        #endregion
	}
}
