/*
 * Declares data access for Teacher rows. Each row is filed under a year, project, period and
 * CourseId, matching the teacher lists that ICourse.SaveData and UpdateTran accept.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanCost
{
    /// <summary>
    /// 数据访问接口:Teacher（课程的授课老师）
    /// </summary>
    public interface ITeacher
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher model);
        bool Delete(string customerToken, Guid Id);
        /// <summary>
        /// Id is the Guid row key that Delete takes, while TeacherId is a separate string filter;
        /// TeacherType and TeacherLevel are Guid filters and ISExternal is an int.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? Id, int? Year, int? ProjType, Guid? ProjId, int? Period, Guid? CourseId, decimal? ClassHour, decimal? Cost, int? ISExternal, string TeacherId, string TeacherName, string JobTitle, string Job, string Qualification, Guid? TeacherType, Guid? TeacherLevel, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher, new();
        bool AddList(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher> teachers);
    }
}
