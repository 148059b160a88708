/*
 * Declares add, update, delete by ExamId, a filtered typed search and a combined exam-and-scores
 * delete for Implement.Exam records, through the ExamModel alias. DeleteExamALL takes ExamID and
 * PeriodID, both Guid, so swapped arguments still compile.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using ExamModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.Exam;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Implement
{
    /// <summary>
    /// 数据访问接口:实施-考试 Exam
    /// </summary>
    public interface IExam
    {
        bool Add(string customerToken, ExamModel model);
        bool Update(string customerToken, ExamModel model);
        bool Delete(string customerToken, Guid ExamId);
        /// <summary>
        /// LinkExamId is a Guid? filter separate from ExamId. GradeWeight is int?, while ExamName
        /// and EvaluationMode are strings.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ExamId, Guid? ImpId, Guid? PeriodId, Guid? LinkExamId, string ExamName, string EvaluationMode, int? GradeWeight, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : ExamModel, new();
        /// <summary>删除期次中的考试及其全部成绩</summary>
        bool DeleteExamALL(string customerToken, Guid ExamID, Guid PeriodID);
    }
}
