using System;
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.NetTrmp.TrainPlan.DALFactory;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Requirement
{
	/// <summary>
	/// 作业人员
	/// </summary>
	public static class JobPeople
	{
		/// <summary>
		/// Static only and not an IAuditable, so no outcome is published for these records.
		/// </summary>
		private static readonly IJobPeople dal = DataAccess.CreatDalInstace<IJobPeople>();

		#region  BasicMethod

		/// <summary>
		/// 是否存在该记录
		/// </summary>
        /// <param name="customerToken">Customer Token</param>
		public static bool Exists(string customerToken, System.Guid ID)
		{
			return dal.Exists(customerToken, ID);
		}

        ///<summary>
        /// 增加一条记录
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        ///<param name="model">实体</param>
		public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople model)
		{

			return dal.Add(customerToken, model);
		}

        ///<summary>
        /// 更新一条记录
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        ///<param name="model">实体</param>
		public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople model)
		{

			return dal.Update(customerToken, model);
		}

        ///<summary>
        /// 删除一条记录
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
		public static bool Delete(string customerToken, System.Guid ID)
		{
			return dal.Delete(customerToken, ID);
		}

        ///<summary>
        /// 查询单个实体
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        public static TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople GetModel(string customerToken, System.Guid ID)
        {
            // Search returns an array, so an empty result gives null here rather than an
            // exception.
            TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople[] models = JobPeople.Search<TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople>(customerToken, ID: ID);
            if (models.Length > 0) return models[0];
            return null;
        }

        ///<summary>
        /// 获得数据实体
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        public static TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople GetModelByCache(string customerToken, System.Guid ID)
		{
			// The key holds the customer token and the ID, so each customer has its own entry.
			string CacheKey = "JobPeopleModel-" + customerToken + "-" + ID;
			TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople;
			if (objModel == null)
			{
				objModel = JobPeople.GetModel(customerToken, ID);
				// A null result is not cached, so unknown IDs hit the data layer each time.
				if (objModel != null) NetTrmpEnvironment.InProcessCache.Insert(CacheKey, objModel);
			}
			// Nothing here removes this key, so Update and Delete leave a stale copy until the
			// cache evicts it.
			return objModel;
		}

        ///<summary>
        /// 指定条件查询
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        public static T[] Search<T>(string customerToken, System.Guid? ID = null, System.Guid? AppID = null, string EquipName = null, int? Num = null, string Content = null, string Company = null, string ProjectType = null, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo = null)
          where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople, new()
        {
            // AppID filters the staff by the application they belong to; null filters leave the
            // field unconstrained.
            return dal.Search<T>(customerToken, ID, AppID, EquipName, Num, Content, Company, ProjectType, pageInfo);
        }

		#endregion  BasicMethod
	}
}
