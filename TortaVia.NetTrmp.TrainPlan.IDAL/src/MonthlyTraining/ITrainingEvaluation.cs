/*
 * Gives data access for evaluations of a monthly training: add, update, existence check and delete
 * keyed by EvaluationId with an optional MonthlyTrainingId, and a paged search. Every member takes
 * customerToken first.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using System;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining
{
    /// <summary>
    /// 数据访问接口:TrainingEvaluation
    /// </summary>
    public interface ITrainingEvaluation
    {
        bool Exists(string customerToken, Guid EvaluationId, Guid? MonthlyTrainingId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingEvaluation model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingEvaluation model);
        bool Delete(string customerToken, Guid EvaluationId, Guid? MonthlyTrainingId);
        /// <summary>
        /// AddPoints and Deduction each come with a reasons string, and Score is a third decimal?
        /// filter. Company and AuditState follow before the creator and update columns.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? EvaluationId, Guid? MonthlyTrainingId, decimal? AddPoints, string AddPointsReasons, decimal? Deduction, string DeductionReasons, decimal? Score, string Company, int? AuditState, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T:TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingEvaluation,new();
    }
}
