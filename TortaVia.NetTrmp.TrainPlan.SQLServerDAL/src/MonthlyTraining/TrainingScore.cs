/*
 * Stores and queries rows of the tdTraMS_TrainingScore table through a TableAccess builder.
 * Table() returns a fresh builder over the table's 14 columns per call. GetModelPara builds the
 * full parameter array that Add and Update send, and Key combines ScoreId with an optional
 * EvaluationId for Exists and Delete. Search adds one filter per argument and returns the paged
 * rows mapped onto the caller's model type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining;
using TrainingScoreModel = TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScore;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.MonthlyTraining
{
    /// <summary>
    /// 月月练兵评分项（表 tdTraMS_TrainingScore）
    /// </summary>
    public class TrainingScore : ITrainingScore
    {
        /// <summary>
        /// The column order matches GetModelPara parameter for parameter, so a new column must be
        /// added in both places.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_TrainingScore", "ScoreId", "EvaluationId", "ScoreConfigurationId", "Content", "ScoreConfigurationType", "Fraction", "IsAutomatic", "IsFillIn", "FillIn", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign");

        /// <summary>
        /// IsAutomatic, IsFillIn and FillIn go as Int and Fraction as Decimal. Each parameter name
        /// repeats a column name from Table().
        /// </summary>
        private static SqlParameter[] GetModelPara(TrainingScoreModel m) => new[]
        {
            TableAccess.P("ScoreId", SqlDbType.UniqueIdentifier, m.ScoreId),
            TableAccess.P("EvaluationId", SqlDbType.UniqueIdentifier, m.EvaluationId),
            TableAccess.P("ScoreConfigurationId", SqlDbType.UniqueIdentifier, m.ScoreConfigurationId),
            TableAccess.P("Content", SqlDbType.NVarChar, m.Content),
            TableAccess.P("ScoreConfigurationType", SqlDbType.Int, m.ScoreConfigurationType),
            TableAccess.P("Fraction", SqlDbType.Decimal, m.Fraction),
            TableAccess.P("IsAutomatic", SqlDbType.Int, m.IsAutomatic),
            TableAccess.P("IsFillIn", SqlDbType.Int, m.IsFillIn),
            TableAccess.P("FillIn", SqlDbType.Int, m.FillIn),
            TableAccess.P("Creator", SqlDbType.VarChar, m.Creator),
            TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
            TableAccess.P("UpdatePerson", SqlDbType.VarChar, m.UpdatePerson),
            TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
            TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
        };

        /// <summary>
        /// Exists and Delete both start from this builder, so the same ScoreId and EvaluationId
        /// select the same rows in each.
        /// </summary>
        private static TableAccess Key(Guid id, Guid? EvaluationId) => Table().Where("ScoreId", id, SqlDbType.UniqueIdentifier).Where("EvaluationId", EvaluationId, SqlDbType.UniqueIdentifier);

        public bool Exists(string customerToken, Guid ScoreId, Guid? EvaluationId) => Key(ScoreId, EvaluationId).Any(customerToken);
        public bool Add(string customerToken, TrainingScoreModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, TrainingScoreModel model) => Table().Update(customerToken, GetModelPara(model));
        public bool Delete(string customerToken, Guid ScoreId, Guid? EvaluationId) => Key(ScoreId, EvaluationId).SoftDeleteWhere(customerToken);

        public List<T> Search<T>(string customerToken, Guid? ScoreId, Guid? EvaluationId, Guid? ScoreConfigurationId, string Content, int? ScoreConfigurationType, decimal? Fraction, int? IsAutomatic, int? IsFillIn, int? FillIn, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainingScoreModel, new()
        {
            // No flag value is mapped to null here, unlike Source in the participants search, so
            // an IsAutomatic of -1 reaches Where as -1. Content, Creator and UpdatePerson go
            // through Like, and the remaining columns use Where.
            var data = Table().Where("ScoreId", ScoreId, SqlDbType.UniqueIdentifier).Where("EvaluationId", EvaluationId, SqlDbType.UniqueIdentifier).Where("ScoreConfigurationId", ScoreConfigurationId, SqlDbType.UniqueIdentifier)
                .Like("Content", Content).Where("ScoreConfigurationType", ScoreConfigurationType, SqlDbType.Int).Where("Fraction", Fraction, SqlDbType.Decimal).Where("IsAutomatic", IsAutomatic, SqlDbType.Int)
                .Where("IsFillIn", IsFillIn, SqlDbType.Int).Where("FillIn", FillIn, SqlDbType.Int).Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime)
                .Like("UpdatePerson", UpdatePerson).Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("DelSign", DelSign, SqlDbType.Int).Query(customerToken, pageInfo);
            // DataTableToList maps every row of the query result onto a new T.
            return TrainingScoreModel.DataTableToList<T>(data);
        }
    }
}
