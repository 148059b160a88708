/*
 * Business-layer access to class evaluation records. Add, Update and Delete pass straight to a
 * single ITrainingImpEvaluate data-access object and return its result. GetModel narrows Search to
 * one evaluation id and an optional class id and returns the first row or null, and
 * GetModelByCache keeps that lookup in the in-process cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.Utility;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement
{
   /// <summary>
	/// 培训班评估
	/// </summary>
	public static class TrainingImpEvaluate
	{
		/// <summary>
		/// Shared by all methods and created once on first use of the class.
		/// </summary>
		private static readonly ITrainingImpEvaluate dal = DataAccess.CreatDalInstace<ITrainingImpEvaluate>();

		#region 增删改
		public static bool Add(string customerToken, Model.TrainImplement.TrainingImpEvaluate model)
		{
			return dal.Add(customerToken, model);
		}

        public static bool Update(string customerToken, Model.TrainImplement.TrainingImpEvaluate model)
		{
			return dal.Update(customerToken, model);
		}

        public static bool Delete(string customerToken, Guid TrainEvaluateId)
		{
			return dal.Delete(customerToken, TrainEvaluateId);
		}
		#endregion

		#region 查询
        public static Model.TrainImplement.TrainingImpEvaluate GetModel(string customerToken, Guid TrainEvaluateId, Guid? TrainImpId = null)
		{
			var list = Search<Model.TrainImplement.TrainingImpEvaluate>(customerToken, TrainEvaluateId, TrainImpId);
			// Returns null when the search result is empty or null.
			return list?.FirstOrDefault();
		}

        public static Model.TrainImplement.TrainingImpEvaluate GetModelByCache(string customerToken, Guid TrainEvaluateId, Guid? TrainImpId = null)
		{
			// Keyed by evaluation id only, so customerToken and TrainImpId do not separate cache
			// entries.
			string cacheKey = $"TrainingImpEvaluateModel-{TrainEvaluateId}";
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken, TrainEvaluateId, TrainImpId));
		}

        public static List<T> Search<T>(string customerToken, Guid? TrainEvaluateId = null, Guid? TrainImpId = null, Guid? EvaluateId = null, string Remark = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null)
            where T : Model.TrainImplement.TrainingImpEvaluate, new()
        {
            // Arguments are passed by position, so their order must match
            // ITrainingImpEvaluate.Search.
            return dal.Search<T>(customerToken, TrainEvaluateId, TrainImpId, EvaluateId, Remark, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
		}
		#endregion
	}
}
