/*
 * Wraps the association data-access object with the same add, update, delete, cached lookup and
 * search pattern, keyed by customer token and id. It also resolves which association row applies
 * to a company. GetAuditTypeIDAndIsSummary searches by level type, module code, company type and
 * DelSign 0. It then prefers a row naming the current company over a row whose SpecialCompanyId is
 * "-1", and returns that row's audit type id together with its summary flag through an out
 * parameter.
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
	public static class MTC_Association
	{
		/// <summary>
		/// Created once from the DAL factory for the IMTC_Association interface and shared by all
		/// methods.
		/// </summary>
		static readonly IDAL.Summary.IMTC_Association dal = DALFactory.DataAccess.CreatDalInstace<IDAL.Summary.IMTC_Association>();

		#region 增删改查

		#region 添加
		/// <summary>
		/// 添加
		/// </summary>
		public static bool Add(string customerToken, Model.Summary.MTC_Association model)
		{
			return dal.Add(customerToken, model);
		}
		#endregion

		#region 修改
		/// <summary>
		/// 修改
		/// </summary>
		public static bool Update(string customerToken, Model.Summary.MTC_Association model)
		{
			// The cached entry is dropped before the write, whether or not the DAL update
			// succeeds.
			DeleteCache(customerToken, model.MTCAssociationId);
			return dal.Update(customerToken, model);
		}
		#endregion

		#region 删除
		/// <summary>
		/// 删除
		/// </summary>
		public static bool Delete(string customerToken, Guid MTCAssociationId)
		{
			DeleteCache(customerToken, MTCAssociationId);
			return dal.Delete(customerToken, MTCAssociationId);
		}
		#endregion

		#region 对象
		/// <summary>
		/// 对象
		/// </summary>
		public static Model.Summary.MTC_Association GetModel(string customerToken, Guid MTCAssociationId)
		{
			var list = Search<Model.Summary.MTC_Association>(customerToken, MTCAssociationId);
			// Null when Search returns null or an empty list; otherwise the first row found for
			// the id.
			return list?.FirstOrDefault();
		}

		/// <summary>
		/// 删除关联配置缓存
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="MTCAssociationId"></param>
		public static void DeleteCache(string customerToken, Guid MTCAssociationId)
		{
			// Token and id both enter the key; GetModelByCache formats the same string, so the two
			// must stay in step.
			string key = string.Format("MTC_AssociationModel-{0}-{1}", customerToken, MTCAssociationId);
			NetTrmpEnvironment.InProcessCache.Remove(key);
		}

		/// <summary>
		/// 获得关联配置Model及缓存
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="MTCAssociationId"></param>
		/// <returns></returns>
		public static Model.Summary.MTC_Association GetModelByCache(string customerToken, Guid MTCAssociationId)
		{
			var key = string.Format("MTC_AssociationModel-{0}-{1}", customerToken, MTCAssociationId);
			// On a miss the lambda, which ignores p, reloads the row through GetModel.
			return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, (p) => GetModel(customerToken, MTCAssociationId));
		}
		#endregion

		#region 查找
		/// <summary>
		/// 查询
		/// </summary>
		public static List<T> Search<T>(
		string customerToken,
		Guid? MTCAssociationId = null,
		Guid? LevelTypeId = null,
		Guid? MoudleId = null,
		int? MoudleCode = null,
		string CompanyType = null,
		string SpecialCompanyId = null,
		Guid? AuditTypeId = null,
		int? IsSummary = null,
		DateTime? AddTime = null,
		string Creator = null,
		DateTime? UpdateTime = null,
		string UpdatePerson = null,
		int? DelSign = null,
		TortaVia.NetTrmp.Common.Model.PageInfo pageInfo = null)
		where T : Model.Summary.MTC_Association, new()
		{
			return dal.Search<T>(
					customerToken,
					MTCAssociationId,
					LevelTypeId,
					MoudleId,
					MoudleCode,
					CompanyType,
					SpecialCompanyId,
					AuditTypeId,
					IsSummary,
					AddTime,
					Creator,
					UpdateTime,
					UpdatePerson,
					DelSign,
					pageInfo
				);
		}
		#endregion

		#region 获取关联审核类型Id				
		/// <summary>
		/// 获取关联审核类型Id		
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="gLevelTypeID">层级类型</param>
		/// <param name="iModule_Code">模块类型</param>
		/// <param name="sCompanyType">需要审核的单位类型值（考虑多种应用情况，此处不可为空值），不考虑时，给-1</param>
		/// <param name="sCurCompanyID">单位ID</param>
		/// <param name="iIsNeedSummary">单位的汇总状态是否需要汇总</param>
		/// <returns></returns>
		public static Guid GetAuditTypeIDAndIsSummary(string customerToken, Guid gLevelTypeID, int iModule_Code, string sCurCompanyID, out int iIsNeedSummary, string sCompanyType = null)
		{
			// A blank or null company type becomes "-1", so the search always filters on some
			// company type, and a caller who passes nothing matches rows stored with "-1".
			if (string.IsNullOrWhiteSpace(sCompanyType))
			{
				sCompanyType = "-1";
			}
			List<Model.Summary.MTC_Association> MTCAssociations = null;
			// The positional arguments fill LevelTypeId, MoudleCode, CompanyType and DelSign (0);
			// every other filter, including SpecialCompanyId, is null.
			MTCAssociations = TortaVia.NetTrmp.TrainPlan.BLL.Summary.MTC_Association.Search<Model.Summary.MTC_Association>(customerToken, null, gLevelTypeID, null, iModule_Code, sCompanyType, null, null, null, null, null, null, null, 0);

			Model.Summary.MTC_Association result = null;
			if (MTCAssociations != null)
			{
				//先看有没有本单位的配置
				var ownCompanyMatches = MTCAssociations.Where(mtc => mtc.SpecialCompanyId.Equals(sCurCompanyID) || (mtc.SpecialCompanyId.Contains(sCurCompanyID + ":")));
				// A row counts as the company's own when SpecialCompanyId equals the id or
				// contains the id followed by a colon: for id C7, "C7" and "C3:C7:C9" match, while
				// "C3:C7" does not.
				if (ownCompanyMatches != null && ownCompanyMatches.Count() > 0)
				{
					// With several own-company rows, the first in Search order wins, and "-1" rows
					// are not considered.
					result = ownCompanyMatches.First();
				}
				else
				{
					//再看有没白名单（判断当前单位对应的单位类型是不是在关联表的白名单单位类型中）												                       
					var whitelistMatches = MTCAssociations.Where(mtc => mtc.SpecialCompanyId.Equals("-1"));
					// Reached only when no row names the company; a SpecialCompanyId of exactly
					// "-1" then serves as the fallback, again taking the first.
					if (whitelistMatches.Count() > 0)
					{
						result = whitelistMatches.First();
					}
				}
			}

			if (result != null)
			{
				iIsNeedSummary = result.IsSummary;
				return result.AuditTypeId;
			}
			else
			{
				// With no applicable row, the summary flag is -1 and the id is Guid.Empty, which
				// callers can test for.
				iIsNeedSummary = -1;
				return Guid.Empty;
			}
		}
		#endregion
		#endregion
	}
}
