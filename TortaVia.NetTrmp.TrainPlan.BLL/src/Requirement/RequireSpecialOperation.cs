/*
 * Offers static create, read, update, delete and search calls for special operation records, each
 * passing a customer token through to a data-layer object. An in-process cache sits in front of
 * single-record reads, which run GetModelByCache, GetModel, Search, then the data layer.
 */
using System;
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.NetTrmp;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Requirement
{
	/// <summary>
	/// 特种作业
	/// </summary>
	public static class RequireSpecialOperation
	{
		/// <summary>
		/// Created once on first use and shared by all the static methods.
		/// </summary>
		private static readonly IRequireSpecialOperation dal = DALFactory.DataAccess.CreatDalInstace<IRequireSpecialOperation>();

		#region 常规操作
		public static bool Exists(string customerToken,Guid ID)
		{
			return dal.Exists(customerToken,ID);
		}

		public static bool Add(string customerToken,Model.Requirement.RequireSpecialOperation model)
		{
			return dal.Add(customerToken,model);
		}

		public static bool Update(string customerToken,Model.Requirement.RequireSpecialOperation model)
		{
			return dal.Update(customerToken,model);
		}

		public static bool Delete(string customerToken,Guid ID)
		{
			return dal.Delete(customerToken,ID);
		}
		
		public static Model.Requirement.RequireSpecialOperation GetModel(string customerToken,Guid ID)
		{
			// Only ID is filtered, so the first match is returned, or null if there is none.
			return Search<Model.Requirement.RequireSpecialOperation>( customerToken ,ID: ID).FirstOrDefault();
		}

		public static Model.Requirement.RequireSpecialOperation GetModelByCache(string customerToken,Guid ID)
		{
			// The key holds the customer token and the ID, so each customer has its own entry.
			string cacheKey = "RequireSpecialOperationModel-" + customerToken + "-" + ID;
			var objModel = NetTrmpEnvironment.InProcessCache.Get(cacheKey) as Model.Requirement.RequireSpecialOperation;
			if (objModel == null)
			{
				objModel = GetModel(customerToken,ID);
				// Only found models are stored, so a missing ID goes to the data layer on each
				// call.
				if (objModel != null)
					NetTrmpEnvironment.InProcessCache.Insert(cacheKey, objModel);
			}
			return objModel;
		}

		/// <summary>
		/// Passes every filter through unchanged and in order; each IsSearch flag sits just before
		/// the value it pairs with.
		/// </summary>
		public static T[] Search<T>(string customerToken,Guid? ID = null, string Name = null, bool IsSearchCreator = false, string Creator = null, bool IsSearchAddDate = false, DateTime? AddDate = null, int? DelSign = null, bool IsSearchOrderNum = false, int? OrderNum = null, int? Year = null, PageInfo pageInfo = null)
			where T : Model.Requirement.RequireSpecialOperation, new()
		{		
			return dal.Search<T>(customerToken,ID,Name,IsSearchCreator,Creator,IsSearchAddDate,AddDate,DelSign,IsSearchOrderNum,OrderNum,Year,pageInfo);
		}

		#endregion
	}
}
