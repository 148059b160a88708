using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using System;


namespace TortaVia.NetTrmp.TrainPlan.BLL.Requirement
{
	/// <summary>
	///<para>business logic class </para>
	/// </summary>
	public static class RequireSpecialProject
	{
		#region  MC Method

		/// <summary>
		/// One DAL instance is shared by all callers for the life of the process; the customer is
		/// chosen per call by customerToken.
		/// </summary>
		private static readonly IDAL.Requirement.IRequireSpecialProject dal = DALFactory.DataAccess.CreatDalInstace<IDAL.Requirement.IRequireSpecialProject>();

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
		public static bool Add(string customerToken, Model.Requirement.RequireSpecialProject model)
		{
			return dal.Add(customerToken, model);
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		/// <param name="customerToken">customerToken</param>
		public static bool Update(string customerToken, Model.Requirement.RequireSpecialProject model)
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
		public static Model.Requirement.RequireSpecialProject GetModel(string customerToken, Guid ID)
		{
			// Only the ID filter is set; if several rows match, only the first is returned, and
			// null is returned when none match.
			Model.Requirement.RequireSpecialProject[] m = Search<Model.Requirement.RequireSpecialProject>(customerToken, ID: ID);
			if (m.Length > 0) return m[0];
			else return null;
		}

		/// <summary>
		/// 得到一个对象实体，从缓存中
		/// </summary>
		/// <param name="customerToken">customerToken</param>
		public static Model.Requirement.RequireSpecialProject GetModelByCache(string customerToken, Guid ID)
		{
			// The key is built from the customer and the ID, so each customer has its own cached object.
			string CacheKey = "RequireSpecialProjectModel-" + customerToken + "-" + ID;
			Model.Requirement.RequireSpecialProject objModel = TortaVia.NetTrmp.NetTrmpEnvironment.InProcessCache.Get(CacheKey) as Model.Requirement.RequireSpecialProject;
			// Absence is not cached: a lookup for an ID that does not exist goes to the database
			// every time.
			if (objModel == null)
			{
				objModel = GetModel(customerToken, ID);
				if (objModel != null)
				{
					// Update and Delete here never clear this key, so GetModelByCache can keep
					// returning the object as it was before a change.
					Cache.ICacheExtend.Insert(TortaVia.NetTrmp.NetTrmpEnvironment.InProcessCache, CacheKey, objModel);
				}
			}
			return objModel;
		}
        /// <summary>
        /// 根据条件查询，返回T[]，该方法会在数据库中执行查询
        /// </summary>
        /// <typeparam name="T">符合RequireSpecialProject即可</typeparam>
        /// <param name="customerToken">客户编码</param>
        /// <param name="ID">表ID</param>
        /// <param name="OperationID">操作ID</param>
        /// <param name="IsSearchCreator">指示是否进行Creator的搜索</param>
        /// <param name="Creator">创建人</param>
        /// <param name="IsSearchAddDate">指示是否进行AddDate的搜索</param>
        /// <param name="AddDate">AddDate</param>
        /// <param name="DelSign">是否删除 标志</param>
        /// <param name="IsSearchName">指示是否进行Name的搜索</param>
        /// <param name="Name">名字</param>
        /// <param name="Category">类别 ：100,200,300;</param>
        /// <param name="Price">预计投资额</param>
        /// <param name="IsSearchOrderNum">指示是否进行OrderNum的搜索</param>
        /// <param name="OrderNum">排序序号</param>
        /// <param name="IsSearchRemark">指示是否进行Remark的搜索</param>
        /// <param name="Remark">备注：资质类项目</param>
        /// <param name="pageInfo">分页对象，包含此次查询的导航信息</param>
		public static T[] Search<T>(string customerToken, Guid? ID = null, Guid? OperationID = null, bool IsSearchCreator = false, string Creator = null, bool IsSearchAddDate = false, DateTime? AddDate = null, int? DelSign = null, bool IsSearchName = false, string Name = null, string Category = null, decimal? Price = null, bool IsSearchOrderNum = false, int? OrderNum = null, bool IsSearchRemark = false, string Remark = null, PageInfo pageInfo = null) where T : Model.Requirement.RequireSpecialProject, new()
		{
			// The arguments are forwarded in the DAL's order; adding or moving a parameter means
			// changing both signatures together.
			return dal.Search<T>(customerToken, ID, OperationID, IsSearchCreator, Creator, IsSearchAddDate, AddDate, DelSign, IsSearchName, Name, Category, Price, IsSearchOrderNum, OrderNum, IsSearchRemark, Remark, pageInfo);
		}
		#endregion  MC Method

	}
}
