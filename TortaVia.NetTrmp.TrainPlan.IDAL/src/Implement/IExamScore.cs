/*
 * Declares add, update, delete by ExamScoreID and a filtered typed search for ExamScore records.
 * It also has a per-period backfill and a grade-only update that still takes the whole model. Each
 * call starts with the customerToken string.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using ExamScoreModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.ExamScore;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Implement
{
    /// <summary>
    /// 数据访问接口:实施-考试成绩 ExamScore
    /// </summary>
    public interface IExamScore
    {
        bool Add(string customerToken, ExamScoreModel model);
        bool Update(string customerToken, ExamScoreModel model);
        bool Delete(string customerToken, Guid ExamScoreID);
        /// <summary>
        /// ImpId, PeriodId, StudentId and ExamId are adjacent Guid? filters, so a swap still
        /// compiles. Grade is decimal?.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ExamScoreID, Guid? ImpId, Guid? PeriodId, Guid? StudentId, Guid? ExamId, decimal? Grade, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : ExamScoreModel, new();
        /// <summary>为期次中还没有成绩的学员、考试补建成绩记录</summary>
        bool UpdateSocreResult(string customerToken, Guid PeriodID);
        /// <summary>只改成绩</summary>
        bool UpdateScoreOnly(string customerToken, ExamScoreModel model);
    }
}
