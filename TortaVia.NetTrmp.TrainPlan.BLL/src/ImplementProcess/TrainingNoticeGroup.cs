/*
 * Static business-layer access to notice groups. Each call is forwarded with the customer token to
 * one data-access instance, and single-group reads can go through an in-process cache keyed by
 * group ID. Update and Delete clear that key before calling the data layer, and GetModelByCache
 * fills it from GetModel on a miss.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess
{
	public static class TrainingNoticeGroup
	{
		private static readonly ITrainingNoticeGroup dal = DataAccess.CreatDalInstace<ITrainingNoticeGroup>();

		#region  BasicMethod

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroup model)
		{

			return dal.Add(customerToken, model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroup model)
		{
			// The cache entry is cleared before the update runs, so it is gone even when the
			// update fails.
			DeleteCache(model.GroupId);
			return dal.Update(customerToken, model);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public static bool Delete(string customerToken, Guid GroupId)
		{
			DeleteCache(GroupId);
			return dal.Delete(customerToken, GroupId);
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroup GetModel(string customerToken, Guid GroupId, string Creator = null)
		{

			// GroupId goes positionally to Search's second parameter and Creator by name. A null
			// list returns null, and an empty one returns null through FirstOrDefault.
			var result = Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroup>(
				customerToken,
				GroupId,
				Creator: Creator);
			return result == null ? null : result.FirstOrDefault();
		}

		public static void DeleteCache(Guid GroupId)
		{
			// Must build the same key string as GetModelByCache, or removal would miss the cached
			// entry.
			string CacheKey = "TrainingNoticeGroupModel-" + GroupId.ToString();
			NetTrmpEnvironment.InProcessCache.Remove(CacheKey);
		}

		/// <summary>
		/// 得到一个对象实体（Cache）
		/// </summary>
		public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroup GetModelByCache(string customerToken, Guid GroupId, string Creator = null)
		{

			string CacheKey = "TrainingNoticeGroupModel-" + GroupId.ToString();

			// The key holds only GroupId, so a cached group is returned whatever Creator is
			// passed; the Creator filter applies only on the load that fills the entry.
			return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey,
				(key) => GetModel(customerToken, GroupId, Creator)
			);
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public static List<T> Search<T>(string customerToken, Guid? GroupId = null, string GroupName = null, int? OrderNum = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroup, new()
		{
			// Arguments are passed by position, so their order must match the data-layer Search
			// signature exactly.
			return dal.Search<T>(customerToken, GroupId, GroupName, OrderNum, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
		}
		#endregion  BasicMethod
	}
}
