/*
 * Tests for yearly plan types, their teachers and training plans, all written and read through the
 * static business classes with the fixture's customer token and the year 2051. They check that
 * GetModel, GetModelByCache and Search apply the extra keys passed to them, such as year, source
 * type or plan type. They also check that GetModel returns null for plan types and plans once they
 * are deleted.
 */
using System;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainingSummary;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class TrainingSummaryTests
    {
        private const string C = EnvironmentFixture.Customer;

        /// <summary>
        /// Two types are added for 2051 and ordered by OrderNum for the check. Reading the renamed
        /// type with year 2052 must give null, because GetModel filters on the year it is passed.
        /// </summary>
        [Fact]
        public void PlanTypesOfAYearAreMaintained()
        {
            var safety = new M.PlanType { PlanTypeId = Guid.NewGuid(), PlanTypeName = "Safety", OrderNum = 1, YearInfo = 2051, Creator = "admin", AddTime = DateTime.Now };
            Assert.True(PlanType.Add(C, safety));
            Assert.True(PlanType.Add(C, new M.PlanType { PlanTypeId = Guid.NewGuid(), PlanTypeName = "Skills", OrderNum = 2, YearInfo = 2051, Creator = "admin", AddTime = DateTime.Now }));
            Assert.Equal(new[] { "Safety", "Skills" }, PlanType.Search<M.PlanType>(C, YearInfo: 2051, DelSign: 0).OrderBy(t => t.OrderNum).Select(t => t.PlanTypeName));

            safety.PlanTypeName = "Safety first";
            Assert.True(PlanType.Update(C, safety));
            Assert.Equal("Safety first", PlanType.GetModel(C, safety.PlanTypeId, 2051).PlanTypeName);
            Assert.Null(PlanType.GetModel(C, safety.PlanTypeId, 2052));
            Assert.True(PlanType.Delete(C, safety.PlanTypeId));
            Assert.Null(PlanType.GetModel(C, safety.PlanTypeId));
        }

        /// <summary>
        /// Teachers are looked up by plan type: GetModel and GetModelByCache take a PlanTypeId, so
        /// safety and skills each resolve to their own teacher. Delete also takes the PlanTypeId
        /// and removes both of the safety type's rows. That leaves only the skills teacher, Wu,
        /// among the 2051 TeacherIds matching tt0%.
        /// </summary>
        [Fact]
        public void TeacherOfAPlanTypeIsKeptPerType()
        {
            Guid safety = Guid.NewGuid(), skills = Guid.NewGuid();
            var teacher = new M.TypeTeacher { TypeTeacherId = Guid.NewGuid(), PlanTypeId = safety, TeacherId = "tt01", TeacherName = "Zhou", OrderNum = 1, YearInfo = 2051, Creator = "admin", AddTime = DateTime.Now };
            Assert.True(TypeTeacher.Add(C, teacher));
            Assert.True(TypeTeacher.Add(C, new M.TypeTeacher { TypeTeacherId = Guid.NewGuid(), PlanTypeId = skills, TeacherId = "tt02", TeacherName = "Wu", OrderNum = 1, YearInfo = 2051, Creator = "admin", AddTime = DateTime.Now }));

            teacher.TeacherId = "tt03";
            teacher.TeacherName = "Zheng";
            Assert.True(TypeTeacher.Update(C, teacher));
            Assert.Equal("Zheng", TypeTeacher.GetModel(C, safety, 2051).TeacherName);
            Assert.Equal("Wu", TypeTeacher.GetModelByCache(C, skills).TeacherName);
            // a type with a second teacher: the update changes only the row it names
            Assert.True(TypeTeacher.Add(C, new M.TypeTeacher { TypeTeacherId = Guid.NewGuid(), PlanTypeId = safety, TeacherId = "tt04", TeacherName = "Feng", OrderNum = 2, YearInfo = 2051, Creator = "admin", AddTime = DateTime.Now }));
            teacher.TeacherName = "Zhao";
            Assert.True(TypeTeacher.Update(C, teacher));
            Assert.Equal(new[] { "Feng", "Zhao" }, TypeTeacher.Search<M.TypeTeacher>(C, PlanTypeId: safety).Select(t => t.TeacherName).OrderBy(n => n));
            Assert.True(TypeTeacher.Delete(C, safety));
            Assert.Null(TypeTeacher.GetModel(C, safety));
            Assert.Single(TypeTeacher.Search<M.TypeTeacher>(C, TeacherId: "tt0%", YearInfo: 2051));
        }

        /// <summary>
        /// The local Plan helper builds plans that differ only in PlanSourceType, so the Month
        /// search must return just the month plan. GetModel with source Year, the type and 2051
        /// finds the updated year plan, and the update must change Remark while keeping ExtendData.
        /// </summary>
        [Fact]
        public void PlansAreFiledUnderTheirSourceAndType()
        {
            Guid type = Guid.NewGuid();
            M.Plan Plan(string source) => new M.Plan { PlanId = Guid.NewGuid(), PlanSourceType = source, PlanTypeId = type, YearInfo = 2051, Creator = "admin", AddTime = DateTime.Now,
                ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root><Days>2</Days></root>" };
            M.Plan year = Plan("Year"), month = Plan("Month");
            Assert.True(TrainingSummary.Plan.Add(C, year));
            Assert.True(TrainingSummary.Plan.Add(C, month));
            Assert.Equal(month.PlanId, TrainingSummary.Plan.Search<M.Plan>(C, PlanSourceType: "Month", PlanTypeId: type).Single().PlanId);

            year.Remark = "moved";
            Assert.True(TrainingSummary.Plan.Update(C, year));
            var read = TrainingSummary.Plan.GetModel(C, year.PlanId, "Year", type, 2051);
            Assert.Equal(("moved", "<root><Days>2</Days></root>"), (read.Remark, read.ExtendData));
            Assert.True(TrainingSummary.Plan.Delete(C, year.PlanId));
            Assert.Null(TrainingSummary.Plan.GetModel(C, year.PlanId));
        }

        /// <summary>
        /// Filters passed to GetModelByCache still apply: the plan is a Year plan for 2051, so
        /// asking for Month or for 2052 returns null.
        /// </summary>
        [Fact]
        public void CachedPlanReadKeepsItsFilters()
        {
            var plan = new M.Plan { PlanId = Guid.NewGuid(), PlanSourceType = "Year", PlanTypeId = Guid.NewGuid(), YearInfo = 2051, Creator = "admin", AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root/>" };
            Assert.True(TrainingSummary.Plan.Add(C, plan));
            Assert.NotNull(TrainingSummary.Plan.GetModelByCache(C, plan.PlanId));
            Assert.Null(TrainingSummary.Plan.GetModelByCache(C, plan.PlanId, "Month"));
            Assert.Null(TrainingSummary.Plan.GetModelByCache(C, plan.PlanId, YearInfo: 2052));
        }
    }
}
