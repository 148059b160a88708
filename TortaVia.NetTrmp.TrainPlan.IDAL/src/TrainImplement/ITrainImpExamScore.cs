/*
 * Data-access contract for exam score rows, each carrying the ids of a score, an exam, a student
 * and an implementation.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using TrainImpExamScoreModel = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExamScore;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement
{
    /// <summary>
    /// 数据访问接口:TrainImpExamScore（培训班考试成绩）
    /// </summary>
    public interface ITrainImpExamScore
    {
        /// <summary>
        /// Exists and Delete require the score id but take the exam, student and implementation ids
        /// as nullable, so a caller may pass null for any of those three.
        /// </summary>
        bool Exists(string customerToken, Guid TrainExamScoreId, Guid? TrainExamId, Guid? TrainStudentId, Guid? TrainImpId);
        bool Add(string customerToken, TrainImpExamScoreModel model);
        bool Update(string customerToken, TrainImpExamScoreModel model);
        bool Delete(string customerToken, Guid TrainExamScoreId, Guid? TrainExamId, Guid? TrainStudentId, Guid? TrainImpId);
        /// <summary>
        /// ExamScore is a decimal? filter, and T is constrained to the aliased
        /// TrainImpExamScoreModel.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TrainExamScoreId, Guid? TrainExamId, Guid? TrainStudentId, Guid? TrainImpId, decimal? ExamScore, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainImpExamScoreModel, new();
    }
}
