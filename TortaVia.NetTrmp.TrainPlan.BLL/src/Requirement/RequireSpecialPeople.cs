using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using System;


namespace TortaVia.NetTrmp.TrainPlan.BLL.Requirement
{
	/// <summary>
	///<para>business logic class </para>
	/// </summary>
	public static class RequireSpecialPeople
	{
		#region  MC Method

		/// <summary>
		/// One DAL instance, built once by the factory when the type is first used, serves every
		/// call and every customer; the customer is chosen per call by customerToken.
		/// </summary>
		private static readonly IDAL.Requirement.IRequireSpecialPeople dal = DALFactory.DataAccess.CreatDalInstace<IDAL.Requirement.IRequireSpecialPeople>();

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		/// <param name="customerToken">customerToken</param>
		public static bool Exists(string customerToken, Guid ID)
		{
			return dal.Exists(customerToken, ID);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		/// <param name="customerToken">customerToken</param>
		public static bool Add(string customerToken, Model.Requirement.RequireSpecialPeople model)
		{
			return dal.Add(customerToken, model);
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		/// <param name="customerToken">customerToken</param>
		public static bool Update(string customerToken, Model.Requirement.RequireSpecialPeople model)
		{
			return dal.Update(customerToken, model);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		/// <param name="customerToken">customerToken</param>
		public static bool Delete(string customerToken, Guid ID)
		{
			return dal.Delete(customerToken, ID);
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		/// <param name="customerToken">customerToken</param>
		public static Model.Requirement.RequireSpecialPeople GetModel(string customerToken, Guid ID)
		{
			// Lookup by ID goes through Search with every other filter left null, so it returns
			// the first match, and null only when nothing matches.
			Model.Requirement.RequireSpecialPeople[] m = Search<Model.Requirement.RequireSpecialPeople>(customerToken, ID: ID);
			if (m.Length > 0) return m[0];
			else return null;
		}

		/// <summary>
		/// 得到一个对象实体，从缓存中
		/// </summary>
		/// <param name="customerToken">customerToken</param>
		public static Model.Requirement.RequireSpecialPeople GetModelByCache(string customerToken, Guid ID)
		{
			// The cache key holds both customerToken and the ID, so each customer's records are
			// cached apart.
			string CacheKey = "RequireSpecialPeopleModel-" + customerToken + "-" + ID;
			Model.Requirement.RequireSpecialPeople objModel = TortaVia.NetTrmp.NetTrmpEnvironment.InProcessCache.Get(CacheKey) as Model.Requirement.RequireSpecialPeople;
			// A null result is never cached, so a missing ID queries the database on every call.
			if (objModel == null)
			{
				objModel = GetModel(customerToken, ID);
				if (objModel != null)
				{
					// Nothing in this class removes the entry, so Update and Delete leave a cached
					// copy in place until the cache itself drops it.
					Cache.ICacheExtend.Insert(TortaVia.NetTrmp.NetTrmpEnvironment.InProcessCache, CacheKey, objModel);
				}
			}
			return objModel;
		}
        /// <summary>
        /// 根据条件查询，返回T[]，该方法会在数据库中执行查询
        /// </summary>
        /// <typeparam name="T">符合RequireSpecialPeople即可</typeparam>
        /// <param name="customerToken">客户编码</param>
        /// <param name="ID">表ID</param>
        /// <param name="ApplD">申请ID：课程申报单的ID主键</param>
        /// <param name="OperationID">操作ID</param>
        /// <param name="ProjectID">项目ID</param>
        /// <param name="IsSearchAddDate">指示是否进行AddDate的搜索</param>
        /// <param name="AddDate">AddDate</param>
        /// <param name="DelSign">是否删除 标志</param>
        /// <param name="Creator">创建者</param>
        /// <param name="IsSearchCategory">指示是否进行Category的搜索</param>
        /// <param name="Category">关键人员类别</param>
        /// <param name="Num">拟安排培训期数</param>
        /// <param name="pageInfo">分页对象，包含此次查询的导航信息</param>
		public static T[] Search<T>(string customerToken, Guid? ID = null, Guid? ApplD = null, Guid? OperationID = null, Guid? ProjectID = null, bool IsSearchAddDate = false, DateTime? AddDate = null, int? DelSign = null, string Creator = null, bool IsSearchCategory = false, string Category = null, int? Num = null, PageInfo pageInfo = null) where T : Model.Requirement.RequireSpecialPeople, new()
		{
			// Every filter is passed through unchanged; a null value or a false IsSearch flag is
			// left for the DAL to treat as no filter.
			return dal.Search<T>(customerToken, ID, ApplD, OperationID, ProjectID, IsSearchAddDate, AddDate, DelSign, Creator, IsSearchCategory, Category, Num, pageInfo);
		}
		#endregion  MC Method

	}
}
