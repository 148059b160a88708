/*
 * Offers static create, read, update, delete and search calls for skill and knowledge headcount
 * records, passing a customer token through to a data-layer object. It adds an in-process cache
 * for single-record reads and a work-type lookup that returns a DataTable from the same object.
 */
using System;
using System.Data;
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.NetTrmp;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Requirement
{
	/// <summary>
	/// 技能知识人数
	/// </summary>
	public static class RequireSkillPeople
	{
		/// <summary>
		/// Created once on first use and shared by all methods.
		/// </summary>
		private static readonly IRequireSkillPeople dal = DALFactory.DataAccess.CreatDalInstace<IRequireSkillPeople>();

		#region 常规操作
		public static bool Exists(string customerToken,Guid ID)
		{
			return dal.Exists(customerToken,ID);
		}

		public static bool Add(string customerToken,Model.Requirement.RequireSkillPeople model)
		{
			return dal.Add(customerToken,model);
		}

		public static bool Update(string customerToken,Model.Requirement.RequireSkillPeople model)
		{
			return dal.Update(customerToken,model);
		}

		public static bool Delete(string customerToken,Guid ID)
		{
			return dal.Delete(customerToken,ID);
		}
		
		public static Model.Requirement.RequireSkillPeople GetModel(string customerToken,Guid ID)
		{
			// Filters on ID alone; an empty result gives null.
			return Search<Model.Requirement.RequireSkillPeople>( customerToken ,ID: ID).FirstOrDefault();
		}

		public static Model.Requirement.RequireSkillPeople GetModelByCache(string customerToken,Guid ID)
		{
			// The key holds the customer token and the ID, so each customer has its own entry.
			string cacheKey = "RequireSkillPeopleModel-" + customerToken + "-" + ID;
			var objModel = NetTrmpEnvironment.InProcessCache.Get(cacheKey) as Model.Requirement.RequireSkillPeople;
			if (objModel == null)
			{
				objModel = GetModel(customerToken,ID);
				// Null is never inserted, so lookups of missing IDs always go to the data layer.
				if (objModel != null)
					NetTrmpEnvironment.InProcessCache.Insert(cacheKey, objModel);
			}
			return objModel;
		}

		/// <summary>
		/// Passes each filter unchanged and in order; no checks happen here.
		/// </summary>
		public static T[] Search<T>(string customerToken,Guid? ID = null, Guid? SkillID = null, string Type = null, int? Num = null, int? OrderNum = null, PageInfo pageInfo = null)
			where T : Model.Requirement.RequireSkillPeople, new()
		{		
			return dal.Search<T>(customerToken,ID,SkillID,Type,Num,OrderNum,pageInfo);
		}

		/// <summary>
		/// 获得工种
		/// </summary>
		/// <param name="customerToken"></param>
		/// <returns></returns>
		public static DataTable GetWorkType(string customerToken)
		{
			// The table's columns are set by the data layer; nothing is reshaped here.
			return dal.GetWorkType(customerToken);
		}
		#endregion
	}
}
