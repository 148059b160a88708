/*
 * Wraps the company-type data-access object with add, update, delete, single-record lookup and
 * filtered search, and keeps single records in an in-process cache keyed by customer token and id.
 * A read through GetModelByCache calls GetModel on a miss, and GetModel calls Search with only the
 * id filter and keeps the first row. Update and Delete drop the cached entry for the id before
 * they call the data-access object, so the next cached read has to load the record again. This
 * only works while DeleteCache and GetModelByCache build the same key string.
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
	public static class CompanyType
	{
		/// <summary>
		/// Created once from the DAL factory for the ICompanyType interface and shared by every
		/// method of this static class.
		/// </summary>
		static readonly IDAL.Summary.ICompanyType dal = DALFactory.DataAccess.CreatDalInstace<IDAL.Summary.ICompanyType>();

		#region 增删改查

		#region 添加
		/// <summary>
		/// 添加
		/// </summary>
		public static bool Add(string customerToken, Model.Summary.CompanyType model)
		{
			return dal.Add(customerToken, model);
		}
		#endregion

		#region 修改
		/// <summary>
		/// 修改
		/// </summary>
		public static bool Update(string customerToken, Model.Summary.CompanyType model)
		{
			// The cache entry is removed first and stays removed even when the DAL update then
			// returns false.
			DeleteCache(customerToken, model.CompanyTypeId);
			return dal.Update(customerToken, model);
		}
		#endregion

		#region 删除
		/// <summary>
		/// 删除
		/// </summary>
		public static bool Delete(string customerToken, Guid CompanyTypeId)
		{
			DeleteCache(customerToken, CompanyTypeId);
			return dal.Delete(customerToken, CompanyTypeId);
		}
		#endregion

		#region 对象
		/// <summary>
		/// 对象
		/// </summary>
		public static Model.Summary.CompanyType GetModel(string customerToken, Guid CompanyTypeId)
		{
			var list = Search<Model.Summary.CompanyType>(customerToken, CompanyTypeId);
			// Returns null when Search yields null or an empty list; if several rows carry the id,
			// only the first comes back.
			return list?.FirstOrDefault();
		}

		/// <summary>
		/// 删除单位类型缓存
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="CompanyTypeId"></param>
		public static void DeleteCache(string customerToken, Guid CompanyTypeId)
		{
			// For token T and id G the key is "CompanyTypeModel-T-G"; GetModelByCache formats the
			// same text, and any change here must be made there too or removal misses the entry.
			string key = string.Format("CompanyTypeModel-{0}-{1}", customerToken, CompanyTypeId);
			NetTrmpEnvironment.InProcessCache.Remove(key);
		}

		/// <summary>
		/// 获得单位类型Model及缓存
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="CompanyTypeId"></param>
		/// <returns></returns>
		public static Model.Summary.CompanyType GetModelByCache(string customerToken, Guid CompanyTypeId)
		{
			var key = string.Format("CompanyTypeModel-{0}-{1}", customerToken, CompanyTypeId);
			// On a miss the lambda loads the record through GetModel with this call's token and
			// id; its parameter p is not used.
			return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, (p) => GetModel(customerToken, CompanyTypeId));
		}
		#endregion

		#region 查找
		/// <summary>
		/// 查询
		/// </summary>
		public static List<T> Search<T>(
		string customerToken,
		Guid? CompanyTypeId = null,
		string CompanyTypeCode = null,
		string CompanyTypeName = null,
		string Remark = null,
		DateTime? AddTime = null,
		string Creator = null,
		DateTime? UpdateTime = null,
		string UpdatePerson = null,
		int? DelSign = null,
		TortaVia.NetTrmp.Common.Model.PageInfo pageInfo = null)
		where T : Model.Summary.CompanyType, new()
		{
			return dal.Search<T>(
					customerToken,
					CompanyTypeId,
					CompanyTypeCode,
					CompanyTypeName,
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
