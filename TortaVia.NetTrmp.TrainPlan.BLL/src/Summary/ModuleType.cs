/*
 * Wraps the module-type data-access object with add, update, delete, single-record lookup and
 * filtered search, and caches single records in process under a key of customer token and id.
 * GetModelByCache calls GetModel on a miss. GetModel searches by id alone and returns the first
 * row. Update and Delete remove the cached entry before calling the data-access object, so a later
 * cached read reloads the record, provided DeleteCache and GetModelByCache keep building the same
 * key.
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
	public static class ModuleType
	{
		/// <summary>
		/// Created once from the DAL factory for the IModuleType interface and shared by all
		/// methods.
		/// </summary>
		static readonly IDAL.Summary.IModuleType dal = DALFactory.DataAccess.CreatDalInstace<IDAL.Summary.IModuleType>();

		#region 增删改查

		#region 添加
		/// <summary>
		/// 添加
		/// </summary>
		public static bool Add(string customerToken, Model.Summary.ModuleType model)
		{
			return dal.Add(customerToken, model);
		}
		#endregion

		#region 修改
		/// <summary>
		/// 修改
		/// </summary>
		public static bool Update(string customerToken, Model.Summary.ModuleType model)
		{
			// The cache entry keyed by MoudleId is removed before the write and stays removed if
			// the update fails.
			DeleteCache(customerToken, model.MoudleId);
			return dal.Update(customerToken, model);
		}
		#endregion

		#region 删除
		/// <summary>
		/// 删除
		/// </summary>
		public static bool Delete(string customerToken, Guid MoudleId)
		{
			DeleteCache(customerToken, MoudleId);
			return dal.Delete(customerToken, MoudleId);
		}
		#endregion

		#region 对象
		/// <summary>
		/// 对象
		/// </summary>
		public static Model.Summary.ModuleType GetModel(string customerToken, Guid MoudleId)
		{
			var list = Search<Model.Summary.ModuleType>(customerToken, MoudleId);
			// Null when Search returns null or no rows; if several rows carry the id, the first is
			// taken.
			return list?.FirstOrDefault();
		}

		/// <summary>
		/// 删除模块类型缓存
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="MoudleId"></param>
		public static void DeleteCache(string customerToken, Guid MoudleId)
		{
			// For token T and id G the key is "ModuleTypeModel-T-G"; GetModelByCache formats the
			// same text.
			string key = string.Format("ModuleTypeModel-{0}-{1}", customerToken, MoudleId);
			NetTrmpEnvironment.InProcessCache.Remove(key);
		}

		/// <summary>
		/// 获得模块类型Model及缓存
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="MoudleId"></param>
		/// <returns></returns>
		public static Model.Summary.ModuleType GetModelByCache(string customerToken, Guid MoudleId)
		{
			var key = string.Format("ModuleTypeModel-{0}-{1}", customerToken, MoudleId);
			// The loader lambda ignores p and reads through GetModel with this call's token and
			// id.
			return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, (p) => GetModel(customerToken, MoudleId));
		}
		#endregion

		#region 查找
		/// <summary>
		/// 查询
		/// </summary>
		public static List<T> Search<T>(
		string customerToken,
		Guid? MoudleId = null,
		int? MoudleCode = null,
		string MoudleName = null,
		string Remark = null,
		int? IsNeedCompanyType = null,
		DateTime? AddTime = null,
		string Creator = null,
		DateTime? UpdateTime = null,
		string UpdatePerson = null,
		int? DelSign = null,
		TortaVia.NetTrmp.Common.Model.PageInfo pageInfo = null)
		where T : Model.Summary.ModuleType, new()
		{
			return dal.Search<T>(
					customerToken,
					MoudleId,
					MoudleCode,
					MoudleName,
					Remark,
					IsNeedCompanyType,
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
