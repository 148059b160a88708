/*
 * Covers data access for scored items of a monthly training evaluation: add, update, existence
 * check and delete keyed by ScoreId with an optional EvaluationId, and a paged search. Every
 * member takes customerToken first.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining
{
    /// <summary>
    /// 数据访问接口:TrainingScore（月月练兵评分项）
    /// </summary>
    public interface ITrainingScore
    {
        bool Exists(string customerToken, Guid ScoreId, Guid? EvaluationId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScore model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScore model);
        bool Delete(string customerToken, Guid ScoreId, Guid? EvaluationId);
        /// <summary>
        /// Search can filter by ScoreConfigurationId. It also filters by Content,
        /// ScoreConfigurationType, Fraction, IsAutomatic and IsFillIn, the same names that
        /// ITrainingScoreConfiguration.Search filters on.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ScoreId, Guid? EvaluationId, Guid? ScoreConfigurationId, string Content, int? ScoreConfigurationType, decimal? Fraction, int? IsAutomatic, int? IsFillIn, int? FillIn, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScore, new();
    }
}
