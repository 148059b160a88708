/*
 * Declares the data-access operations for training class cost records: add, update and delete each
 * report success as a bool, and a generic search returns a list of the cost model or a subtype of
 * it. Each method takes a customer token as its first argument.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using TrainingImpCostModel = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainingImpCost;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement
{
    /// <summary>
    /// 数据访问接口:TrainingImpCost（培训班费用）
    /// </summary>
    public interface ITrainingImpCost
    {
        bool Add(string customerToken, TrainingImpCostModel model);
        bool Update(string customerToken, TrainingImpCostModel model);
        bool Delete(string customerToken, Guid TrainingCostId);
        /// <summary>
        /// T must derive from the cost model and have a parameterless constructor, so an
        /// implementation can create each row as T.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TrainingCostId, Guid? TrainImpId, Guid? CostTypeId, decimal? Cost, string Remark, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainingImpCostModel, new();
    }
}
