/*
 * Runs the plan query functions of the Query BLL against seeded units, plans and plan details, and
 * checks the aggregates they return. TwoItems creates a root unit and one sub-unit, then two plan
 * details, each with its own plan under the sub-unit; the ExtendData XML of each detail carries
 * teacher sources, a budget cost and a form type. Each test uses its own unit code and year, so
 * its rows stay apart from those of other tests. Tests then add resolves, programmes,
 * implementations and students as needed and assert per-unit counts, sums and rates.
 */
using System;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using Xunit;
using QueryBll = TortaVia.NetTrmp.TrainPlan.BLL.Plan.Query;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// These tests are in the "environment" collection, so they share its fixture and do not run in
    /// parallel with the other classes in it.
    /// </summary>
    [Collection("environment")]
    public class QueryTests
    {
        private const string C = EnvironmentFixture.Customer;

        /// <summary>
        /// Unit id (with its one sub-unit id:1) and two plan items of the given year under the sub-unit, each in its own
        /// plan: a planned, key, company-level "Safety" taught by inner and outer teachers, and an unplanned, non-key,
        /// department-level "Welding" taught by inner teachers only.
        /// </summary>
        private static Model.Plan.PlanDetail[] TwoItems(string unit, int year, string customer = C)
        {
            // Parent "0" makes the unit a root. The sub-unit id is the unit id with ":1" appended,
            // and queries by the unit id pick up the sub-unit's items.
            NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = unit, Name = "Works " + unit, Parent = "0", State = 1 });
            NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = unit + ":1", Name = "Shop " + unit, Parent = unit, State = 1 });
            // Each item gets a plan of its own, recorded under the sub-unit, before the detail
            // that points at it.
            Model.Plan.PlanDetail Item(string name, int planType, string level, string extend)
            {
                var plan = new Model.Plan.Plan { PlanId = Guid.NewGuid(), LevelPlanId = Guid.NewGuid(), MoudleCode = "1", YearInfo = year, CompanyID = unit + ":1", AuditState = 1, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
                Assert.True(Plan.Plan.Add(customer, plan));
                // CountTerm is planType + 1, so Safety (type 0) has 1 term and Welding (type 1)
                // has 2. ExtendData wraps the given elements in a root element.
                var detail = new Model.Plan.PlanDetail { PlanDetailId = Guid.NewGuid(), PlanId = plan.PlanId, YearInfo = year, ClassName = name, PlanType = planType, LevelPlan = level, PlanTime = "3月|5月", CountTerm = planType + 1, CountTrainee = 10, CountClassHour = 4,
                    SrcId = Guid.Empty, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root>" + extend + "</root>" };
                Assert.True(Plan.PlanDetail.Add(customer, detail));
                return detail;
            }
            // Safety comes first, so callers take index 0 for it.
            return new[]
            {
                Item("Safety", 0, "公司级", "<TeacherSource>内部</TeacherSource><TeacherSource>外部</TeacherSource><BudgetCost>100.5</BudgetCost><FormType>0</FormType>"),
                Item("Welding", 1, "部门级", "<TeacherSource>内部</TeacherSource><BudgetCost>20</BudgetCost><FormType>1</FormType>")
            };
        }

        [Fact]
        public void PlanQueryJoinsEachItemsTeacherSources()
        {
            TwoItems("QYQ", 2061);

            // Sorting by class name keeps the comparison independent of the order the query
            // returns rows in.
            var rows = QueryBll.GetPlanQuery(C, 2061, null, CompanyId: "QYQ").AsEnumerable().OrderBy(r => r.Field<string>("ClassName")).ToArray();

            // Repeated TeacherSource elements come back joined with '|', and BudgetCost comes back
            // as text, e.g. 100.5 stays "100.5".
            Assert.Equal(new[] { ("Safety", "内部|外部", "100.5"), ("Welding", "内部", "20") },
                rows.Select(r => (r.Field<string>("ClassName"), r.Field<string>("TeacherSource"), r.Field<string>("BudgetCost"))));
        }

        [Fact]
        public void CompanyPlanCountsTheItemsOfTheChosenTeacherSourcePerUnit()
        {
            // The trainee counts read every approved implementation's trainees with their programme's unit, so this job
            // runs on a customer database of its own, away from the other tests' implementations without a programme.
            const string customer = "nettrmp.app.customer.miralix";
            // Only the Safety item gets a programme and an implementation; Welding gets neither.
            var safety = TwoItems("QYC", 2062, customer)[0];
            var program = new Model.ImplementProcess.TrainingProgram { TrainingProgramId = Guid.NewGuid(), TrainingProgramName = "Safety 1", PlanDetailId = safety.PlanDetailId, LevelPlanId = Guid.NewGuid(), YearInfo = 2062,
                PlanCompany = "QYC:1", AuditState = 1, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(ImplementProcess.TrainingProgram.Add(customer, program));
            var imp = new Model.TrainImplement.TrainImplement { ImpId = Guid.NewGuid(), TrainProgramId = program.TrainingProgramId, PlanDetailId = safety.PlanDetailId, AuditState = 1, Cost = 80, CountClassHour = 3, CreateTime = DateTime.Now };
            Assert.True(TrainImplement.TrainImplement.Add(customer, imp));
            // Two students on the one implementation give the trainee count of 2 asserted below.
            foreach (var student in new[] { "qy01", "qy02" })
                Assert.True(TrainImplement.TrainImpStudent.Add(customer, new Model.TrainImplement.TrainImpStudent { TrainStudentId = Guid.NewGuid(), TrainImpId = imp.ImpId, StudentId = student, AddTime = DateTime.Now }));
            // Runs the company plan query for unit QYC and year 2062 with a date window from
            // yesterday to tomorrow, which contains the implementation created today. Without a
            // teacher source it counts both items.
            PlanStatistics[] Count(params string[] teacherSource) => QueryBll.GetCompanyPlan("getCompanyPlan", customer, "QYC", 2062, Guid.Empty, "", "-1", "", "全部", "全部", 2,
                new PlanYearType { TeacherSource = teacherSource }, DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), null).ToArray();

            var all = Count();
            // The unit's own row comes first, its name suffixed with "(本机构)", followed by its
            // sub-unit.
            Assert.Equal(new[] { ("QYC", "Works QYC(本机构)"), ("QYC:1", "Shop QYC") }, all.Select(s => (s.CompanyID, s.CompanyName)));
            // For the sub-unit, the 1s and the term counts 1 and 2 come from Safety (planType 0,
            // CountTerm 1) and Welding (planType 1, CountTerm 2). Trainees are 10 + 10 = 20 and
            // budget is 100.5 + 20 = 120.5.
            Assert.Equal((1, 1, 1, 2, 20, 120.5m), (all[1].OldPlanNumber, all[1].OldPlanNumberOut, all[1].OldCountTerm, all[1].OldCountTermOut, all[1].MaxCountTraine, all[1].BudgetCost));
            // One programme and one implementation with cost 80 and 3 class hours; the two
            // students count both as trainees and as actual users.
            Assert.Equal((1, 1, 1, 1, 2, 2, 80m, 3m), (all[1].AppliedProjCount, all[1].AppliedTermCount, all[1].AppliedImpProjCount, all[1].AppliedImpTermCount, all[1].TrainUserCount, all[1].ActualUserCount, all[1].Cost, all[1].TrainClassCount));
            // Filtering on the outer source leaves only Safety, which has one item, none in the
            // second column, and a budget of 100.5 in the first row.
            var outer = Count("外部")[0];
            Assert.Equal((1, 0, 100.5m), (outer.OldPlanNumber, outer.OldPlanNumberOut, outer.BudgetCost));
        }

        [Fact]
        public void ImplementationsCountCompletedKeyAndLevelPlansPerUnitAndInTotal()
        {
            var safety = TwoItems("QYI", 2063)[0];
            // Safety's one term is resolved and implemented, so it is complete.
            var resolve = new Model.YearResolve.YearResolve { PlanResolveId = Guid.NewGuid(), PlanDetailId = safety.PlanDetailId, AddTime = DateTime.Now, PeriodNum = 1 };
            Assert.True(YearResolve.YearResolve.Add(C, resolve));
            var term = new Model.YearResolve.YearResolveDetail { ResolveDetailId = Guid.NewGuid(), PlanResolveId = resolve.PlanResolveId, PeriodNum = 1, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root/>" };
            Assert.True(YearResolve.YearResolveDetail.Add(C, term));
            var program = new Model.ImplementProcess.TrainingProgram { TrainingProgramId = Guid.NewGuid(), TrainingProgramName = "Safety 1", ResolveDetailId = term.ResolveDetailId, PlanDetailId = safety.PlanDetailId, LevelPlanId = Guid.NewGuid(), YearInfo = 2063,
                AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(ImplementProcess.TrainingProgram.Add(C, program));
            // The implementation links the programme, the term and the detail, which completes
            // Safety.
            Assert.True(TrainImplement.TrainImplement.Add(C, new Model.TrainImplement.TrainImplement { ImpId = Guid.NewGuid(), TrainProgramId = program.TrainingProgramId, ResolveDetailId = term.ResolveDetailId, PlanDetailId = safety.PlanDetailId, AuditState = 1, CreateTime = DateTime.Now }));

            var rows = QueryBll.GetImplementations("getImplementations", C, "QYI", 2063, Guid.Empty, "", "-1", "", "全部", "全部", 2, new PlanYearType(),
                DateTime.MaxValue, DateTime.MaxValue, null, null, null, "-1");

            // The rows are the unit, its sub-unit and a total row whose CompanyID is "-1".
            Assert.Equal(new[] { "QYI", "QYI:1", "-1" }, rows.Select(r => r.CompanyID));
            var unit = rows[1];
            // Of the two items only Safety is complete, so 1 is done, 1 is unfinished, and the
            // rate is 1/2 = 50.
            Assert.Equal((2, 1, 1, 50m), (unit.PlanCount, unit.PlannedCompletions, unit.UnfinishedNumber, unit.ImplementrRate));
            // Safety is key and company-level and finished; Welding is non-key and
            // department-level and not finished.
            Assert.Equal((1, 1, 1, 1, 1, 0), (unit.FocusNumber, unit.NoFocusNumber, unit.Firm, unit.FirmFinish, unit.Department, unit.DepartmentFinish));
            // With a single sub-unit, the total row repeats its 2 plans and 1 completion.
            Assert.Equal((2, 1), (rows[2].PlanCount, rows[2].PlannedCompletions));
        }

        [Fact]
        public void PlanHalfImplementedIsListedAsUncompletedNotCompleted()
        {
            // The query model is only built in memory. With CountTerm 2 and one implementation, it
            // is half complete.
            var item = new Model.Plan.Query { PlanDetailId = Guid.NewGuid(), ClassName = "Lathe", CompanyID = "QYN", CountTerm = 2 };
            // One approved implementation for the item, against its two terms; its programme id is
            // random.
            Assert.True(TrainImplement.TrainImplement.Add(C, new Model.TrainImplement.TrainImplement { ImpId = Guid.NewGuid(), TrainProgramId = Guid.NewGuid(), PlanDetailId = item.PlanDetailId, AuditState = 1, CreateTime = DateTime.Now }));
            var none = new System.Collections.Generic.List<Model.Plan.Query>();

            // With status "已完成" the half-done item is excluded. With "未完成" it is the single entry,
            // at 1/2 = 50.0 percent.
            Assert.Empty(QueryBll.GetPlanNameIdList(C, "", new[] { item }.ToList(), none, "已完成"));
            Assert.Equal(50.0, Assert.Single(QueryBll.GetPlanNameIdList(C, "", new[] { item }.ToList(), none, "未完成")).CompletePlanPercent);
        }
    }
}
