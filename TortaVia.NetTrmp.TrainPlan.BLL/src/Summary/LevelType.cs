/*
 * Wraps the level-type data-access object with add, update, delete, single-record lookup and
 * filtered search, plus an in-process cache of single records. GetModelByCache falls back to
 * GetModel on a miss, which searches by id alone and keeps the first row. Update and Delete remove
 * the cached entry before writing through the data-access object. The cache key here is built from
 * the id only, so the customer token takes no part in cache lookup or removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.Cache;
using DAL = TortaVia.NetTrmp.TrainPlan.IDAL.Summary;
using DALFactory = TortaVia.NetTrmp.TrainPlan.DALFactory;
using Model = TortaVia.NetTrmp.TrainPlan.Model;
using CacheEx = TortaVia.Cache;
namespace TortaVia.NetTrmp.TrainPlan.BLL.Summary
{
	public static class LevelType
	{
		/// <summary>
		/// Created once from the DAL factory for the ILevelType interface and shared by all
		/// methods.
		/// </summary>
		static readonly IDAL.Summary.ILevelType dal = DALFactory.DataAccess.CreatDalInstace<IDAL.Summary.ILevelType>();

		#region 增删改查

		#region 添加
		/// <summary>
		/// 添加
		/// </summary>
		public static bool Add(string customerToken, Model.Summary.LevelType model)
		{
			return dal.Add(customerToken, model);
		}
		#endregion

		#region 修改
		/// <summary>
		/// 修改
		/// </summary>
		public static bool Update(string customerToken, Model.Summary.LevelType model)
		{
			// Removal happens before the write and is not undone if the DAL update returns false.
			DeleteCache(customerToken, model.LevelTypeId);
			return dal.Update(customerToken, model);
		}
		#endregion

		#region 删除
		/// <summary>
		/// 删除
		/// </summary>
		public static bool Delete(string customerToken, Guid LevelTypeId)
		{
			DeleteCache(customerToken, LevelTypeId);
			return dal.Delete(customerToken, LevelTypeId);
		}
		#endregion

		#region 对象
		/// <summary>
		/// 对象
		/// </summary>
		public static Model.Summary.LevelType GetModel(string customerToken, Guid LevelTypeId)
		{
			var list = Search<Model.Summary.LevelType>(customerToken, LevelTypeId);
			// Null when Search returns null or no rows; otherwise the first row for the id.
			return list?.FirstOrDefault();
		}

		/// <summary>
		/// 删除层级类型缓存
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="LevelTypeId"></param>
		public static void DeleteCache(string customerToken, Guid LevelTypeId)
		{
			// The key is "LevelTypeModel-" plus the id's default Guid text; GetModelByCache builds
			// the identical string, so both must change together.
			string key = "LevelTypeModel-" + LevelTypeId;
			NetTrmpEnvironment.InProcessCache.Remove(key);
		}

		/// <summary>
		/// 获得层级类型Model及缓存
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="LevelTypeId"></param>
		/// <returns></returns>
		public static Model.Summary.LevelType GetModelByCache(string customerToken, Guid LevelTypeId)
		{
			var key = "LevelTypeModel-" + LevelTypeId;
			// The loader lambda ignores p and passes this call's token on to GetModel.
			return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, (p) => GetModel(customerToken, LevelTypeId));
		}
		#endregion

		#region 查找
		/// <summary>
		/// 查询
		/// </summary>
		public static List<T> Search<T>(
		string customerToken,
		Guid? LevelTypeId = null,
		string LevelTypeName = null,
		int? OrderNumber = null,
		string Remark = null,
		DateTime? AddTime = null,
		string Creator = null,
		DateTime? UpdateTime = null,
		string UpdatePerson = null,
		int? DelSign = null,
		TortaVia.NetTrmp.Common.Model.PageInfo pageInfo = null)
		where T : Model.Summary.LevelType, new()
		{
			return dal.Search<T>(
					customerToken,
					LevelTypeId,
					LevelTypeName,
					OrderNumber,
					Remark,
					AddTime,
					Creator,
					UpdateTime,
					UpdatePerson,
					DelSign,
					pageInfo
				);
		}
		#endregion

		#endregion
	}
}
