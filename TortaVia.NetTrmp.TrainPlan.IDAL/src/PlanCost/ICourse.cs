/*
 * Declares data access for Course records and their teachers. Besides single-row Add, Update and
 * Delete, SaveData takes year, project type, project id and an optional period together with lists
 * of courses and teachers. UpdateTran takes one course with its teacher list, so course and
 * teacher rows travel in one call. The two teacher lists return DataTable pages through PageInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanCost;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanCost
{
    /// <summary>
    /// 数据访问接口:Course
    /// </summary>
    public interface ICourse
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course model);
        bool Delete(string customerToken, System.Guid CourseId);
        List<T> Search<T>(string customerToken, Guid? CourseId, int? Year, int? ProjType, Guid? ProjId, int? Period, string Name, decimal? ClassHour, decimal? Cost, string TeachForm, DateTime? BTime, DateTime? ETime, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course, new();
        bool AddList(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course> courses);
        bool SaveData(string customerToken, int year, int projType, Guid projId, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course> courses, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher> teachers, int? period);
        bool UpdateTran(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course courses, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher> teacherList);
        /// <summary>
        /// Filters by userName and a year that cannot be null.
        /// </summary>
        DataTable GetTeacherTypeList(string customerToken, string userName,int year, PageInfo pageInfo);
        DataTable GetExternalTeacherList(string customerToken, Guid teacherId, PageInfo pageInfo);
    }
}
