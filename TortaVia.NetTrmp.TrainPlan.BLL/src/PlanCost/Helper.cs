/*
 * Copies a plan's training-cost records to another year, project type and project, and totals the
 * costs of one plan. CopyPlanCost reads five record sets by the old keys and gives each record a
 * new Id and the new keys in place. It then bulk-inserts them in a fixed order. CostData holds
 * course, book and other-expense lists and derives subtotals from them each time they are read.
 */
using TortaVia.NetTrmp.TrainPlan.BLL.PlanCost.Message;
using TortaVia.NetTrmp.TrainPlan.Model.Enums;
using TortaVia.NetTrmp.TrainPlan.Model.PlanCost;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanCost
{
    public static class Helper
    {
       
        /// <summary>
        /// 复制方案培训经费
        /// </summary>
        public static bool CopyPlanCost(string customerToken, int oldYear, MoudleId oldProjType, Guid oldProjId, int newYear, MoudleId newProjType, Guid newProjId)
        {
            // 获取原纪录信息
            var oldExTeacherUses = ExTeacherUse.Search<Model.PlanCost.ExTeacherUse>(customerToken, ProjId: oldProjId, Year: oldYear, ProjType: (int)oldProjType);
            var oldCourses = Course.Search<Model.PlanCost.Course>(customerToken, ProjId: oldProjId, Year: oldYear, ProjType: (int)oldProjType);
            var oldTeachers = Teacher.Search<Model.PlanCost.Teacher>(customerToken, ProjId: oldProjId, Year: oldYear, ProjType: (int)oldProjType);
            var oldBooks = Book.Search<Model.PlanCost.Book>(customerToken, ProjId: oldProjId, Year: oldYear, ProjType: (int)oldProjType);
            var oldRestsCosts = RestsCost.Search<Model.PlanCost.RestsCost>(customerToken, ProjId: oldProjId, Year: oldYear, ProjType: (int)oldProjType);

            oldExTeacherUses.ForEach(a =>
            {
                a.Id = Guid.NewGuid();
                a.Year = newYear;
                a.ProjType = (int)newProjType;
                a.ProjId = newProjId;
            });
            // Teachers are paired with their course by the old CourseId, and the inner ToList runs
            // that match now. If it stayed lazy, it would run after the loop below has replaced
            // CourseId and would match nothing. Teachers whose CourseId matches no old course are
            // not copied.
            var orderCouresTeachers = oldCourses.Select(a => new { Course = a, Teachers = oldTeachers.Where(b => b.CourseId == a.CourseId).ToList() }).ToList();
            orderCouresTeachers.ForEach(a =>
            {
                a.Course.CourseId = Guid.NewGuid();
                a.Course.Year = newYear;
                a.Course.ProjType = (int)newProjType;
                a.Course.ProjId = newProjId;
                a.Teachers.ForEach(b =>
                {
                    b.Id = Guid.NewGuid();
                    // Points the copied teacher at the copied course's new CourseId, so the link
                    // survives between the two new sets.
                    b.CourseId = a.Course.CourseId;
                    b.Year = newYear;
                    b.ProjType = (int)newProjType;
                    b.ProjId = newProjId;
                });
            });
            oldBooks.ForEach(a =>
            {
                // Books are keyed by MaterialId rather than Id, so that is the field given a fresh
                // value.
                a.MaterialId = Guid.NewGuid();
                a.Year = newYear;
                a.ProjType = (int)newProjType;
                a.ProjId = newProjId;
            });
            oldRestsCosts.ForEach(a =>
            {
                a.Id = Guid.NewGuid();
                a.Year = newYear;
                a.ProjType = (int)newProjType;
                a.ProjId = newProjId;
            });

            // The && chain stops at the first AddList that returns false, and records already
            // inserted stay in place. Courses go in before their teachers. These calls reach the
            // data layer through AddList, so no change event from RestsCost is raised.
            return ExTeacherUse.AddList(customerToken, oldExTeacherUses)
                && Course.AddList(customerToken, orderCouresTeachers.Select(a => a.Course).ToList()) && Teacher.AddList(customerToken, orderCouresTeachers.SelectMany(a => a.Teachers).ToList())
                && Book.AddList(customerToken, oldBooks)
                && RestsCost.AddList(customerToken, oldRestsCosts);
        }

        /// <summary>
        /// 培训经费数据
        /// </summary>
        public class CostData
        {
            public CostData(string customerToken, int year, int modelId, Guid projId)
            {
                // Loads the three lists for one plan, filtered by year, project type and project
                // id.
                Courses = Course.Search<Model.PlanCost.Course>(customerToken, Year: year, ProjType: modelId, ProjId: projId);
                Books = Book.Search<Model.PlanCost.Book>(customerToken, Year: year, ProjType: modelId, ProjId: projId);
                RestsCosts = RestsCost.Search<Model.PlanCost.RestsCost>(customerToken, Year: year, ProjType: modelId, ProjId: projId);
            }

            /// <summary>
            /// Wraps lists the caller already has. None may be null, because the sums enumerate
            /// them.
            /// </summary>
            public CostData(List<Model.PlanCost.Course> courses, List<Model.PlanCost.Book> books, List<Model.PlanCost.RestsCost> restsCosts)
            {
                Courses = courses;
                Books = books;
                RestsCosts = restsCosts;
            }

            /// <summary>
            /// 课程支出
            /// </summary>
            public List<Model.PlanCost.Course> Courses { get; private set; }

            /// <summary>
            /// 教材支出
            /// </summary>
            public List<Model.PlanCost.Book> Books { get; private set; }

            /// <summary>
            /// 其他支出
            /// </summary>
            public List<Model.PlanCost.RestsCost> RestsCosts { get; private set; }

            /// <summary>
            /// Each subtotal is recomputed on every read from the current list contents, and an
            /// empty list sums to zero.
            /// </summary>
            public decimal SumCourse => Courses.Sum(a => a.ClassHour * a.Cost);
            public decimal SumBook => Books.Sum(a => a.Cost * a.Number);
            public decimal SumRestsCost => RestsCosts.Sum(a => a.OneCost * a.Number);

            /// <summary>
            /// Example: a course of 2 hours at 150 gives 300, a book costing 30 with 4 copies gives
            /// 120, and another expense of 50 taken twice gives 100, so the total is 520.
            /// </summary>
            public decimal SumAllCost => SumCourse + SumBook + SumRestsCost;
        }
    }
}
