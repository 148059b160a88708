/*
 * Declares data access for training budget records: add, update, delete and an existence check
 * keyed by a Guid, plus a paged, filtered search. Every member takes customerToken as its first
 * argument.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问接口:TrainingBudget（培训预算）
    /// </summary>
    public interface ITrainingBudget
    {
        bool Exists(string customerToken, Guid TrainingBudgetId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingBudget model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingBudget model);
        bool Delete(string customerToken, Guid TrainingBudgetId);
        /// <summary>
        /// T may be the budget model or any subclass of it. The new() constraint requires a public
        /// parameterless constructor, which lets the implementer construct each result row.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TrainingBudgetId, Guid? TrainingProgramId, Guid? CostTypeId, decimal? Cost, string Remark, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingBudget, new();
    }
}
