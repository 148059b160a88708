/*
 * Business layer for scheme publish records that mostly forwards to the publish data-access
 * object. Single-entity reads go through Search and take the first row, and GetModelByCache keeps
 * found entities in the in-process cache under PublishModel-{PublishID}. GetModelByPMDID limits
 * its search to DelSign 0. GetPublishedIds turns the DataTable from the data layer into a list of
 * plan-month detail ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth
{
	/// <summary>
	/// 方案发布 - 业务处理
	/// </summary>
	public static class Publish
	{
		/// <summary>
		/// 数据操作对象
		/// </summary>
		private static readonly IPublish dal = DALFactory.DataAccess.CreatDalInstace<IPublish>();

		#region 基础方法
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		/// <param name="customerToken">客户Token</param>
		/// <param name="PublishID">主键</param>
		/// <param name="PlanMonthDetailId">班级ID</param>
		/// <returns></returns>
		public static bool Exists(string customerToken, Guid PublishID, Guid? PlanMonthDetailId = null)
		{
			return dal.Exists(customerToken, PublishID, PlanMonthDetailId);
		}
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Publish model)
		{
			return dal.Add(customerToken, model);
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Publish model)
		{
			return dal.Update(customerToken, model);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public static bool Delete(string customerToken, Guid PublishID, Guid? PlanMonthDetailId = null)
		{
			return dal.Delete(customerToken, PublishID, PlanMonthDetailId);
		}

		/// <summary>
		/// 获取一个实体
		/// </summary>
		/// <param name="customerToken">客户Token</param>
		/// <param name="PublishID">方案发布ID</param>
		/// <param name="PlanMonthDetailId">年计划明细ID</param>
		/// <returns>计划实体</returns>
		public static TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Publish GetModel(string customerToken, Guid PublishID, Guid? PlanMonthDetailId = null)
		{
			// Search is called positionally, so PublishID and PlanMonthDetailId fill its first two
			// filters; when several rows match, the first is returned.
			TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Publish[] result = Search<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Publish>(customerToken, PublishID, PlanMonthDetailId);
			// Length is read directly, so this relies on the data layer returning an array,
			// possibly empty, rather than null.
			if (result.Length > 0)
				return result[0];
			return null;
		}

		/// <summary>
		/// 根据缓存获取该方案发布实体
		/// </summary>
		/// <param name="customerToken">客户Token</param>
		/// <param name="PublishID">方案发布ID</param>
		/// <param name="PlanMonthDetailId">年计划明细ID</param>
		/// <returns>返回一个方案实体，若不存在，则返回null</returns>
		public static TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Publish GetModelByCache(string customerToken, Guid PublishID, Guid? PlanMonthDetailId = null)
		{
			// The key uses PublishID only, so a cached entity is returned whatever
			// PlanMonthDetailId is passed.
			string CacheKey = "PublishModel-" + PublishID;
			//根据缓存先获得数据
			TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Publish result = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Publish;
			// A miss, or an object of another type stored under the same key, makes the as-cast
			// yield null and falls through to the database.
			if (result == null)
			{
				//然后再从数据库获取
				result = GetModel(customerToken, PublishID, PlanMonthDetailId);
				// A record that is not found is not cached, so repeated lookups of a missing id
				// each query again.
				if (result != null)
					//将方案实体 放入缓存
					NetTrmpEnvironment.InProcessCache.Insert(CacheKey, result);
			}
			return result;
		}

		/// <summary>
		/// 查询记录 - 根据条件
		/// </summary>
		public static T[] Search<T>(string customerToken, Guid? PublishID = null, Guid? PlanMonthDetailId = null, String Creator = null, int? DelSign = null, DateTime? AddTime = null, Boolean IsSearchUpdateTime = false, DateTime? UpdateTime = null, Boolean IsSearchUpdatePerson = false, String UpdatePerson = null,PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Publish, new()
		{
			// IsSearchUpdateTime and IsSearchUpdatePerson are passed alongside UpdateTime and
			// UpdatePerson; how they gate those filters is decided by the data layer.
			return dal.Search<T>(customerToken, PublishID, PlanMonthDetailId, Creator, DelSign, AddTime, IsSearchUpdateTime, UpdateTime, IsSearchUpdatePerson, UpdatePerson,pageInfo);
		}

		/// <summary>
		/// 获取列表 - 根据条件
		/// </summary>
		public static DataTable GetList(string customerToken, Guid? PublishID = null, Guid? PlanMonthDetailId = null, String Creator = null, int? DelSign = null, DateTime? AddTime = null, Boolean IsSearchUpdateTime = false, DateTime? UpdateTime = null, Boolean IsSearchUpdatePerson = false, String UpdatePerson = null, PageInfo pageInfo = null)
		{
			return dal.GetList(customerToken, PublishID, PlanMonthDetailId, Creator, DelSign, AddTime, IsSearchUpdateTime, UpdateTime, IsSearchUpdatePerson, UpdatePerson,pageInfo);
		}
		#endregion

		public static bool InsertBatch(string customerToken, IEnumerable<Guid> pmdid_list, string sCurUserName)
		{
			// Creates publish records for the given plan detail ids under sCurUserName in one
			// data-layer call, without touching the cache.
			return dal.InsertBatch(customerToken, pmdid_list, sCurUserName);
		}

		/// <summary>
		/// 获取一个实体
		/// </summary>
		/// <param name="customerToken">客户Token</param>
		/// <param name="PMDID">年计划明细ID</param>
		/// <returns>返回没有被删除的记录</returns>
		public static TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Publish GetModelByPMDID(string customerToken, Guid PMDID)
		{
			// DelSign 0 restricts the search to records not marked as deleted; the first match is
			// returned.
			TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Publish[] result = Search<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Publish>(customerToken, PlanMonthDetailId: PMDID, DelSign: 0);
			if (result.Length > 0)
				return result[0];
			return null;
		}

		/// <summary>
		/// 检查是否有正名>1的记录
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="pydid_list">要检查的年度明细的id列表</param>
		/// <returns></returns>
		public static bool CheckHasClassCode(string customerToken, List<Guid> pydid_list)
		{
			return dal.CheckHasClassCode(customerToken, pydid_list);
		}

		/// <summary>
		/// 已发布明细ID
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="planMonthDetailIds"></param>
		/// <returns></returns>
		public static List<Guid> GetPublishedIds(string customerToken, List<Guid> planMonthDetailIds)
		{
			List<Guid> returnIds = new List<Guid>();
			// Null or empty input returns an empty list without calling the data layer.
			if (planMonthDetailIds != null && planMonthDetailIds.Count > 0)
			{
				DataTable dt = dal.GetPublishedIds(customerToken, planMonthDetailIds);
				// A null or empty table also yields an empty list, so callers never receive null.
				if (dt != null && dt.Rows.Count > 0)
				{
					// Each row must hold a non-null Guid in PlanMonthDetailId; Field<Guid> throws
					// on DBNull.
					returnIds.AddRange(dt.AsEnumerable().Select(m => m.Field<Guid>("PlanMonthDetailId")));
				}
			}

			return returnIds;
		}

	}
}
