/*
 * Business-layer access to class cost records, forwarding each operation to a single
 * ITrainingImpCost data-access object. Add and Update save first and raise
 * ClassHourOrCostChangeEvent for the record's year and class id only when the save reports
 * success. Delete and the query methods forward directly, and GetModelByCache memoizes GetModel
 * per cost id.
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
using TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.Ex;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement
{
   /// <summary>
	/// 培训班费用表
	/// </summary>
	public static class TrainingImpCost
	{
		/// <summary>
		/// One static data-access instance is shared by every call in this class.
		/// </summary>
		private static readonly ITrainingImpCost dal = DataAccess.CreatDalInstace<ITrainingImpCost>();

		#region 增删改
		public static bool Add(string customerToken, Model.TrainImplement.TrainingImpCost model)
		{
            var result = dal.Add(customerToken, model);
            if (result)
            {
                // The change event fires only after a successful save. The TrainImp data type code is
                // passed with the year and class id.
                ClassHourOrCostChangeEvent.OnChange(customerToken, model.Year, model.TrainImpId, (int)TortaVia.NetTrmp.Common.Enums.NetTrmpDataTypeEnum.TrainImp);
            }

            return result;
        }

        public static bool Update(string customerToken, Model.TrainImplement.TrainingImpCost model)
		{
			var result = dal.Update(customerToken, model);
            // Same rule as Add: a failed update raises no change event.
            if (result)
            {
                ClassHourOrCostChangeEvent.OnChange(customerToken, model.Year, model.TrainImpId, (int)TortaVia.NetTrmp.Common.Enums.NetTrmpDataTypeEnum.TrainImp);
            }
            return result;
		}

        public static bool Delete(string customerToken, Guid TrainingCostId)
		{
			// Unlike Add and Update, deleting a cost raises no change event.
			return dal.Delete(customerToken, TrainingCostId);
		}
		#endregion

		#region 查询
        public static Model.TrainImplement.TrainingImpCost GetModel(string customerToken, Guid TrainingCostId,Guid? TrainImpId=null)
		{
            var list = Search<Model.TrainImplement.TrainingImpCost>(customerToken, TrainingCostId,TrainImpId);
			// Returns null when no cost matches the id and optional class id.
			return list?.FirstOrDefault();
		}

        public static Model.TrainImplement.TrainingImpCost GetModelByCache(string customerToken, Guid TrainingCostId, Guid? TrainImpId = null)
		{
			// Keyed by cost id alone, so a cached entry is returned regardless of the token or
			// TrainImpId passed later.
			string cacheKey = $"TrainingImpCostModel-{TrainingCostId}";
            return NetTrmp.NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken, TrainingCostId, TrainImpId));
		}

        public static List<T> Search<T>(string customerToken, Guid? TrainingCostId = null, Guid? TrainImpId = null, Guid? CostTypeId = null, decimal? Cost = null, string Remark = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null)
            where T : Model.TrainImplement.TrainingImpCost, new()
        {
            // Arguments are passed by position, so their order must match ITrainingImpCost.Search.
            return dal.Search<T>(customerToken, TrainingCostId, TrainImpId, CostTypeId, Cost, Remark, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
		#endregion
	}
}
