/*
 * Declares data access for outside-training courses, each tied to an employee entry through
 * TrainOutEmpInfoId. It offers an existence check, create, update, delete and a generic search.
 * All of these take the customer token first.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut
{
    /// <summary>
    /// 数据访问接口:TrainOutCourse（外训课程）
    /// </summary>
    public interface ITrainOutCourse
    {
        bool Exists(string customerToken, Guid TrainOutCourseId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCourse model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCourse model);
        bool Delete(string customerToken, Guid TrainOutCourseId);
        /// <summary>
        /// ClassHour is a decimal, so a fractional hour value can be used as a filter.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TrainOutCourseId, Guid? TrainOutEmpInfoId, string CourseName, string CourseContent, decimal? ClassHour, string TeacherName, string TeacherCompany, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCourse, new();
    }
}
