/*
 * Static business-layer access to notice group members, built like the group class. Calls forward
 * the customer token to one data-access instance, and single-member reads can be served from an
 * in-process cache keyed by GroupUserId. Update and Delete remove the entry before writing, and
 * GetModelByCache loads through GetModel on a miss.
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
	public static class TrainingNoticeGroupUser
	{
		private static readonly ITrainingNoticeGroupUser dal = DataAccess.CreatDalInstace<ITrainingNoticeGroupUser>();

		#region  BasicMethod

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroupUser model)
		{

			return dal.Add(customerToken, model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroupUser model)
		{
			// The entry is cleared before the data-layer update, so it is dropped whatever the
			// update returns.
			DeleteCache(model.GroupUserId);
			return dal.Update(customerToken, model);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public static bool Delete(string customerToken, Guid GroupUserId)
		{
			DeleteCache(GroupUserId);
			return dal.Delete(customerToken, GroupUserId);
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroupUser GetModel(string customerToken, Guid GroupUserId, Guid? GroupId = null, string UserId = null)
		{

			// GroupUserId, GroupId and UserId are passed positionally and line up with Search's
			// second to fourth parameters; the first result, or null, is returned.
			var result = Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroupUser>(
				customerToken,
				GroupUserId,
				GroupId,
				UserId);
			return result == null ? null : result.FirstOrDefault();
		}

		public static void DeleteCache(Guid GroupUserId)
		{
			// Has to match the key built in GetModelByCache for the removal to take effect.
			string CacheKey = "TrainingNoticeGroupUserModel-" + GroupUserId.ToString();
			NetTrmpEnvironment.InProcessCache.Remove(CacheKey);
		}

		/// <summary>
		/// 得到一个对象实体（Cache）
		/// </summary>
		public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroupUser GetModelByCache(string customerToken, Guid GroupUserId, Guid? GroupId = null, string UserId = null)
		{

			string CacheKey = "TrainingNoticeGroupUserModel-" + GroupUserId.ToString();

			// The key ignores GroupId and UserId, so once an entry exists it is returned for any
			// values of those filters until DeleteCache removes it.
			return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey,
				(key) => GetModel(customerToken, GroupUserId, GroupId, UserId)
			);
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public static List<T> Search<T>(string customerToken, Guid? GroupUserId = null, Guid? GroupId = null, string UserId = null, string UserName = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroupUser, new()
		{
			// Forwarding is positional, so this order must match the data-layer Search parameters
			// exactly.
			return dal.Search<T>(customerToken, GroupUserId, GroupId, UserId, UserName, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
		}
		#endregion  BasicMethod
	}
}
