/*
 * Defines data access for course arrangements under a training program: an existence check, add,
 * update and delete keyed by TrainingCourseId, and a paged search. Every member takes
 * customerToken first.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问接口:TrainingCourseArrangement（课程安排）
    /// </summary>
    public interface ITrainingCourseArrangement
    {
        bool Exists(string customerToken, Guid TrainingCourseId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingCourseArrangement model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingCourseArrangement model);
        bool Delete(string customerToken, Guid TrainingCourseId);
        /// <summary>
        /// Search takes one filter per arrangement column, from the time and teacher fields through
        /// DelSign, and then PageInfo. The value-type filters are nullable, so a caller can pass
        /// null for any filter it does not use.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TrainingCourseId, Guid? TrainingProgramId, string CourseTitle, DateTime? BeginTime, DateTime? EndTime, string TeacherId, string TeacherName, int? TeacherType, string SourceRemuneration, decimal? CountClassHour, decimal? ClassRemuneration, string Remark, int? Orders, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingCourseArrangement, new();
    }
}
