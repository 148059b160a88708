/*
 * Exercises the plan-cost business layer against a shared test environment. Course, teacher, book
 * and other-cost records are saved for a project and then summed, replaced, copied, deleted and
 * exported. SaveCosts builds one fixed project that totals 610, and five of the tests start from
 * it. Every test uses new project ids, so its sums only see that test's rows. Two tests register a
 * temporary message-queue consumer and check that a save or delete publishes the project's new
 * totals. The last two build an approved or unapproved month-plan entry with costs and run the
 * budget export to an Excel file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NPOI.SS.UserModel;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanCost;
using Xunit;
using MoudleId = TortaVia.NetTrmp.TrainPlan.Model.Enums.MoudleId;
using M = TortaVia.NetTrmp.TrainPlan.Model.PlanCost;
using Change = TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Message.ClassHourOrCostChange;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// All classes in the "environment" collection share one EnvironmentFixture instance, which
    /// xUnit passes to the constructor. xUnit does not run classes of one collection in parallel
    /// with each other.
    /// </summary>
    [Collection("environment")]
    public class PlanCostTests
    {
        /// <summary>
        /// Customer token passed as the first argument of every business-layer call and as
        /// CustomerToken of the export.
        /// </summary>
        private const string C = EnvironmentFixture.Customer;
        private readonly EnvironmentFixture env;

        public PlanCostTests(EnvironmentFixture env) { this.env = env; }
        /// <summary>
        /// Project type stamped on the records this class saves outside the budget sheet, and the
        /// routing key the message tests bind to.
        /// </summary>
        private const int Type = 603500;

        /// <summary>
        /// Each call makes a new CourseId, so several courses can be saved for one project. Hours
        /// and cost multiply into the course sum: 4 hours at 100 gives 400.
        /// </summary>
        private static M.Course NewCourse(Guid proj, decimal hours, decimal cost) => new M.Course { CourseId = Guid.NewGuid(), Year = 2030, ProjType = Type, ProjId = proj, Period = 1, Name = "c", ClassHour = hours, Cost = cost, BTime = DateTime.Today, ETime = DateTime.Today, Creator = "t", CreateTime = DateTime.Now };

        /// <summary>
        /// Copies year, project, course id and class hours from the course, so the teacher belongs
        /// to it.
        /// </summary>
        private static M.Teacher NewTeacher(M.Course c) => new M.Teacher { Id = Guid.NewGuid(), Year = c.Year, ProjType = Type, ProjId = c.ProjId, Period = 1, CourseId = c.CourseId, ClassHour = c.ClassHour, TeacherName = "Li", CreateTime = DateTime.Now };

        /// <summary>
        /// Saves one course of 4 hours at 100 (400) with its teacher, a book of 30 × 2 (60) and an
        /// other-cost row of 50 × 3 (150), so the project totals 610.
        /// </summary>
        private static void SaveCosts(Guid proj)
        {
            var course = NewCourse(proj, 4, 100);
            Assert.True(Course.SaveData(C, 2030, Type, proj, new List<M.Course> { course }, new List<M.Teacher> { NewTeacher(course) }));
            Assert.True(Book.Add(C, new M.Book { MaterialId = Guid.NewGuid(), Year = 2030, ProjType = Type, ProjId = proj, Name = "b", Cost = 30, Number = 2, CreateTime = DateTime.Now }));
            Assert.True(RestsCost.Add(C, new M.RestsCost { Id = Guid.NewGuid(), Year = 2030, ProjType = Type, ProjId = proj, CostTypeId = Guid.NewGuid(), OneCost = 50, Number = 3, CreateTime = DateTime.Now }));
        }

        [Fact]
        public void ProjectCostsAreSavedWithTeachersAndSummed()
        {
            Guid proj = Guid.NewGuid();
            SaveCosts(proj);
            var data = new Helper.CostData(C, 2030, Type, proj);
            Assert.Equal(400m, data.SumCourse);
            // The total adds the course, book and other-cost sums: 400 + 60 + 150.
            Assert.Equal(400m + 60m + 150m, data.SumAllCost);
            var teacher = PlanCost.Teacher.Search<M.Teacher>(C, ProjId: proj).Single();
            Assert.Equal(data.Courses[0].CourseId, teacher.CourseId);
            teacher.TeacherName = "Wang";
            Assert.True(PlanCost.Teacher.Update(C, teacher));
            Assert.Equal("Wang", PlanCost.Teacher.GetModel(C, teacher.Id).TeacherName);
            Assert.True(PlanCost.Teacher.Delete(C, teacher.Id));
            Assert.Null(PlanCost.Teacher.GetModel(C, teacher.Id));
        }

        [Fact]
        public void SavingCoursesReplacesOnlyThatProjectsCourses()
        {
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            SaveCosts(a);
            SaveCosts(b);
            // Saving two new courses and no teachers for project a replaces its earlier course and
            // removes its teacher. Project b keeps its one course and teacher.
            Assert.True(Course.SaveData(C, 2030, Type, a, new List<M.Course> { NewCourse(a, 1, 10), NewCourse(a, 2, 10) }, new List<M.Teacher>()));
            Assert.Equal(2, Course.Search<M.Course>(C, ProjId: a).Count);
            Assert.Empty(PlanCost.Teacher.Search<M.Teacher>(C, ProjId: a));
            Assert.Single(Course.Search<M.Course>(C, ProjId: b));
            Assert.Single(PlanCost.Teacher.Search<M.Teacher>(C, ProjId: b));
        }

        [Fact]
        public void CopiedCostsBelongToTheNewProjectAndTeachersFollowTheirCourse()
        {
            Guid from = Guid.NewGuid(), to = Guid.NewGuid();
            SaveCosts(from);
            // An external-teacher use on the source project, checked under the target project
            // after the copy.
            Assert.True(ExTeacherUse.Add(C, new M.ExTeacherUse { Id = Guid.NewGuid(), Year = 2030, ProjType = Type, ProjId = from, TeacherId = Guid.NewGuid(), TeacherName = "Ex", AuditState = 1, CreateTime = DateTime.Now }));

            // Copies from year 2030 under this class's type to year 2031 under PlanMonthDetail.
            // The int Type is cast to MoudleId because CopyPlanCost takes the module enum.
            Assert.True(Helper.CopyPlanCost(C, 2030, (Model.Enums.MoudleId)Type, from, 2031, Model.Enums.MoudleId.PlanMonthDetail, to));

            var copy = new Helper.CostData(C, 2031, (int)Model.Enums.MoudleId.PlanMonthDetail, to);
            Assert.Equal(new Helper.CostData(C, 2030, Type, from).SumAllCost, copy.SumAllCost);
            // The copied course gets a new CourseId, and the copied teacher points at that new id
            // rather than at the source course.
            Assert.NotEqual(Course.Search<M.Course>(C, ProjId: from).Single().CourseId, copy.Courses.Single().CourseId);
            Assert.Equal(copy.Courses.Single().CourseId, PlanCost.Teacher.Search<M.Teacher>(C, ProjId: to).Single().CourseId);
            Assert.Equal("Ex", ExTeacherUse.Search<M.ExTeacherUse>(C, ProjId: to, DeleteSign: 0).Single().TeacherName);
        }

        [Fact]
        public void CostChangeIsPublishedWithTheProjectsTotals()
        {
            Guid proj = Guid.NewGuid();
            Change got = null;
            var done = new ManualResetEventSlim();
            // The temporary consumer gets its own queue name on the direct exchange, keyed by
            // Type, and is registered before saving so the messages sent by SaveCosts can reach
            // it. The filter keeps only a message for this project that already carries the
            // other-cost amount.
            NetTrmpEnvironment.MessageQueue.SetCustomer(new CustomerSetting<Change>
            {
                CustomerQueueId = "test-plancost-" + Guid.NewGuid().ToString("N"), TempCustomer = true, ExchangeType = ExchangeTypeEnum.Direct,
                RouteKey = Type.ToString(), MessageTypeId = Change.MessageTypeId,
                Action = (key, msg) => { if (msg.ProjId == proj && msg.RestsCost > 0) { got = msg; done.Set(); } return true; }
            });
            SaveCosts(proj);
            // Waits up to ten seconds for the handler to signal; got is only read after the wait
            // returns true.
            Assert.True(done.Wait(10000));
            Assert.Equal(150m, got.RestsCost);
            Assert.Equal(400m + 60m + 150m, got.SumCost);
        }

        [Fact]
        public void DeletingCostsPublishesTheReducedTotals()
        {
            Guid proj = Guid.NewGuid();
            SaveCosts(proj);
            // Collects each change message for the project in arrival order, so each TryTake below
            // pairs with one delete.
            var got = new System.Collections.Concurrent.BlockingCollection<Change>();
            NetTrmpEnvironment.MessageQueue.SetCustomer(new CustomerSetting<Change>
            {
                CustomerQueueId = "test-plancost-" + Guid.NewGuid().ToString("N"), TempCustomer = true, ExchangeType = ExchangeTypeEnum.Direct,
                RouteKey = Type.ToString(), MessageTypeId = Change.MessageTypeId,
                Action = (key, msg) => { if (msg.ProjId == proj) got.Add(msg); return true; }
            });
            // Each delete lowers the published total by that row's sum: 610 − 150 = 460, then − 60
            // = 400, then − 400 = 0.
            Assert.True(RestsCost.Delete(C, RestsCost.Search<M.RestsCost>(C, ProjId: proj).Single().Id));
            Assert.True(got.TryTake(out var change, 10000));
            Assert.Equal(400m + 60m, change.SumCost);
            Assert.True(Book.Delete(C, Book.Search<M.Book>(C, ProjId: proj).Single().MaterialId));
            Assert.True(got.TryTake(out change, 10000));
            Assert.Equal(400m, change.SumCost);
            Assert.True(Course.Delete(C, Course.Search<M.Course>(C, ProjId: proj).Single().CourseId));
            Assert.True(got.TryTake(out change, 10000));
            Assert.Equal(0m, change.SumCost);
        }

        [Fact]
        public void CachedCourseFollowsSavedAndUpdatedHours()
        {
            Guid proj = Guid.NewGuid();
            var course = NewCourse(proj, 4, 100);
            Assert.True(Course.SaveData(C, 2030, Type, proj, new List<M.Course> { course }, new List<M.Teacher>()));
            // GetModelByCache returns the new hours after both SaveData and UpdateTran, so both
            // paths refresh the cached course.
            Assert.Equal(4m, Course.GetModelByCache(C, course.CourseId).ClassHour);
            course.ClassHour = 6;
            Assert.True(Course.SaveData(C, 2030, Type, proj, new List<M.Course> { course }, new List<M.Teacher>()));
            Assert.Equal(6m, Course.GetModelByCache(C, course.CourseId).ClassHour);
            course.ClassHour = 8;
            Assert.True(Course.UpdateTran(C, course, new List<M.Teacher>()));
            Assert.Equal(8m, Course.GetModelByCache(C, course.CourseId).ClassHour);
        }

        /// <summary>
        /// Creates a month-plan entry with the given audit state and attaches a course of 400, a
        /// book of 60 and an other-cost row of 150 under PlanMonthDetail. It then returns a
        /// synchronous budget export for that entry that writes to path.
        /// </summary>
        private static ExportCostOne BudgetSheet(int auditState, string path)
        {
            var entry = new Model.PlanMonth.Detail { PlanMonthDetailId = Guid.NewGuid(), YearInfo = 2030, MonthInfo = 5, ClassName = "Budget", AuditState = auditState, DateBegin = new DateTime(2030, 5, 3), DateEnd = new DateTime(2030, 5, 4), AddTime = DateTime.Now };
            Assert.True(PlanMonth.Detail.Add(C, entry));
            // The other-cost row refers to this cost type, so the sheet labels that row with the
            // type's name.
            var type = new Model.Common.CostType { Id = Guid.NewGuid(), ProjType = (int)MoudleId.PaymentVoucher, Name = "场地费", add_time = DateTime.Now };
            Assert.True(Common.CostType.Add(C, type));
            // NewCourse stamps the class's Type, so the Select rewrites ProjType to
            // PlanMonthDetail to put the course under the entry's module.
            Assert.True(Course.AddList(C, new List<M.Course> { NewCourse(entry.PlanMonthDetailId, 4, 100) }.Select(c => { c.ProjType = (int)MoudleId.PlanMonthDetail; return c; }).ToList()));
            Assert.True(RestsCost.AddList(C, new List<M.RestsCost> { new M.RestsCost { Id = Guid.NewGuid(), Year = 2030, ProjType = (int)MoudleId.PlanMonthDetail, ProjId = entry.PlanMonthDetailId, CostTypeId = type.Id, OneCost = 50, Number = 3, CreateTime = DateTime.Now } }));
            Assert.True(Book.Add(C, new M.Book { MaterialId = Guid.NewGuid(), Year = 2030, ProjType = (int)MoudleId.PlanMonthDetail, ProjId = entry.PlanMonthDetailId, Name = "b", Cost = 30, Number = 2, CreateTime = DateTime.Now }));
            return new ExportCostOne { CustomerToken = C, Year = 2030, ModelId = MoudleId.PlanMonthDetail, ProjId = entry.PlanMonthDetailId, SaveFilePath = path };
        }

        [Fact]
        public void BudgetSheetOfAnApprovedEntryListsItsCosts()
        {
            string path = Path.Combine(env.Root, "budget.xlsx");
            var export = BudgetSheet(1, path);
            Assert.True(export.BeginWorkSynchronization(), string.Join(";", export.Errors.Select(e => e.ShowMessage)));
            using (var stream = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
                // Row 3, column 1 carries the entry's ClassName.
                Assert.Equal("Budget", sheet.GetRow(3).GetCell(1).StringCellValue);
                Assert.Equal(("教材费", "60"), (sheet.GetRow(9).GetCell(0).StringCellValue, sheet.GetRow(9).GetCell(3).StringCellValue));
                Assert.Equal(("场地费", "150"), (sheet.GetRow(10).GetCell(0).StringCellValue, sheet.GetRow(10).GetCell(3).StringCellValue));
                Assert.Equal(("合计", "610"), (sheet.GetRow(11).GetCell(0).StringCellValue, sheet.GetRow(11).GetCell(3).StringCellValue));
                // Rows 8 to 10 hold the course, book and other-cost amounts. With 60 and 150 in
                // rows 9 and 10, row 8 must hold 400 for the column to reach the 610 of the total
                // row.
                Assert.Equal(610m, Enumerable.Range(8, 3).Sum(i => decimal.Parse(sheet.GetRow(i).GetCell(3).StringCellValue)));
            }
        }

        [Fact]
        public void BudgetSheetIsRefusedBeforeApproval()
        {
            var export = BudgetSheet(0, Path.Combine(env.Root, "refused.xlsx"));
            // With AuditState 0 the export returns false and records exactly one error carrying
            // this message.
            Assert.False(export.BeginWorkSynchronization());
            Assert.Equal("预算审核尚未通过", Assert.Single(export.Errors).ShowMessage);
        }
    }
}
