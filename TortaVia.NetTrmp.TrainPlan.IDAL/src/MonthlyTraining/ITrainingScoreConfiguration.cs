/*
 * Declares data access for yearly score configuration items: add, update, existence check and
 * delete keyed by ScoreConfigurationId with an optional YearInfo, and a paged search. Every member
 * takes customerToken first.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining
{
    /// <summary>
    /// 数据访问接口:TrainingScoreConfiguration
    /// </summary>
    public interface ITrainingScoreConfiguration
    {
        bool Exists(string customerToken,Guid ScoreConfigurationId, int? YearInfo);
        bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration model);
        bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration model);
        bool Delete(string customerToken,Guid ScoreConfigurationId, int? YearInfo);
        /// <summary>
        /// Search filters on ExecutionId, the item's Content, its type and Fraction, and the int?
        /// flags IsAutomatic, IsFillIn and IsTurnOn. ITrainingScore.Search repeats several of these
        /// filters next to ScoreConfigurationId.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ScoreConfigurationId, Guid? ExecutionId, string Content, int? ScoreConfigurationType, decimal? Fraction, int? IsAutomatic, int? IsFillIn, int? IsTurnOn, int? YearInfo, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration, new();
    }
}
