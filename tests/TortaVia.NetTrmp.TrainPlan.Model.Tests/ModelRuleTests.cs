/*
 * Checks model rules that need no database: the page an audited year plan opens for its publish
 * state, the totals of the two cost-change messages, and whether models survive a trip through
 * their ListToTable and DataRowToModel pair. Every round trip goes through Back, which writes one
 * item to a table and reads its single row back with the model's own reader. The two aliases are
 * needed because the plan-cost and implementation versions of the cost-change message share a
 * class name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using Xunit;
using CostChange = TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Message.ClassHourOrCostChange;
using ImpCostChange = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.Message.ClassHourOrCostChange;

namespace TortaVia.NetTrmp.TrainPlan.Model.Tests
{
    public class ModelRuleTests
    {
        [Fact]
        public void AuditOpensTheYearPlanPageByItsPublishState()
        {
            // The two plans differ only in SumPublishState. State 0 opens the filling list and
            // passes a TaskType of 1, and state 1 opens the summary list with no TaskType.
            IAuditBase filling = new PlanYear.PlanYear { SumPublishState = 0 };
            IAuditBase summary = new PlanYear.PlanYear { SumPublishState = 1 };

            Assert.Equal("/trainplan/planyear/add/ListNew.vue", filling.View);
            Assert.Equal("/trainplan/planyear/summary/list.vue", summary.View);
            // VueViewData is checked through its string form, so these assertions depend on how
            // that object formats its members, for example an anonymous object's "{ TaskType = 1
            // }".
            Assert.Contains("TaskType = 1", filling.VueViewData.ToString());
            Assert.DoesNotContain("TaskType", summary.VueViewData.ToString());
        }

        [Fact]
        public void CostChangeMessagesTotalTheirCosts()
        {
            // The expected 160 is 100 + 50 + 7 + 3: the third item of each course tuple plus the
            // book and rest costs. The first two tuple items don't enter the total.
            var plan = new CostChange
            {
                CourseData = new List<(int, decimal, decimal)> { (1, 10m, 100m), (2, 20m, 50m) },
                BookCost = 7m,
                RestsCost = 3m
            };
            // The expected 370 weights each course cost by its class hours: 2 × 100 + 3 × 50 =
            // 350, plus 20 in rest costs.
            var imp = new ImpCostChange
            {
                CourseData = new List<TrainImpCourse>
                {
                    new TrainImpCourse { CountClassHour = 2m, Cost = 100m },
                    new TrainImpCourse { CountClassHour = 3m, Cost = 50m }
                },
                RestsCost = 20m
            };

            Assert.Equal(160m, plan.SumCost);
            Assert.Equal(370m, imp.SumCost);
        }

        /// <summary>
        /// Single throws on zero rows or on more than one, so each round trip also checks that
        /// ListToTable writes exactly one row for a one-item array.
        /// </summary>
        private static T Back<T>(DataTable table, Func<DataRow, T> read) => read(table.Rows.Cast<DataRow>().Single());

        [Fact]
        public void ListToTableRowsReadBackWithTheirValues()
        {
            // Each line sets one property, writes the model to a table, reads it back and compares
            // only that property.
            Assert.Equal(85.5, Back(Certificate.Info.ListToTable(new[] { new Certificate.Info { Score = 85.5 } }), Certificate.Info.DataRowToModel<Certificate.Info>).Score);
            Assert.Equal(85.5, Back(GQCertificate.GQCertificateInfo.ListToTable(new[] { new GQCertificate.GQCertificateInfo { Score = 85.5 } }), GQCertificate.GQCertificateInfo.DataRowToModel<GQCertificate.GQCertificateInfo>).Score);
            Assert.Equal(85.5, Back(Apprentice.EmployeeScore.ListToTable(new[] { new Apprentice.EmployeeScore { Score = 85.5 } }), Apprentice.EmployeeScore.DataRowToModel<Apprentice.EmployeeScore>).Score);
            Assert.Equal(2, Back(CertificateUser.ListToTable(new[] { new CertificateUser { AuditState = 2 } }), CertificateUser.DataRowToModel<CertificateUser>).AuditState);
            Assert.Equal(2024, Back(FileEvaluate.FileEvaluate.ListToTable(new[] { new FileEvaluate.FileEvaluate { Year = 2024 } }), FileEvaluate.FileEvaluate.DataRowToModel<FileEvaluate.FileEvaluate>).Year);
            Assert.Equal("B", Back(GQCertificate.GQPosition.ListToTable(new[] { new GQCertificate.GQPosition { PositionType = "B" } }), GQCertificate.GQPosition.DataRowToModel<GQCertificate.GQPosition>).PositionType);
            Guid origin = Guid.NewGuid();
            // The detail id and the origin id are different Guids, so getting the origin back
            // shows the two columns aren't swapped.
            Assert.Equal(origin, Back(PlanMonth.Detail.ListToTable(new[] { new PlanMonth.Detail { PlanMonthDetailId = Guid.NewGuid(), PlanMonthDetailOriginId = origin } }), PlanMonth.Detail.DataRowToModel<PlanMonth.Detail>).PlanMonthDetailOriginId);
            Assert.Equal("a.pdf", Back(InterviewRecord.ListToTable(new[] { new InterviewRecord { Appendix = "a.pdf" } }), InterviewRecord.DataRowToModel<InterviewRecord>).Appendix);
            Assert.Equal(2024, Back(Requirement.RequireSpecialApplication.ListToTable(new[] { new Requirement.RequireSpecialApplication { Year = 2024 } }), Requirement.RequireSpecialApplication.DataRowToModel<Requirement.RequireSpecialApplication>).Year);
            // The teacher is read back once and then checked on two properties. The double? cast
            // gives the expected tuple its element type.
            var teacher = Back(Teacher.Extemal.ListToTable(new[] { new Teacher.Extemal { TeCompayId = "7", ClassHourStandard = 1.5 } }), Teacher.Extemal.DataRowToModel<Teacher.Extemal>);
            Assert.Equal(("7", (double?)1.5), (teacher.TeCompayId, teacher.ClassHourStandard));
            Assert.Equal(30m, Back(Teacher.LevelType.ListToTable(new[] { new Teacher.LevelType { OutClassCostStandard = 30m } }), Teacher.LevelType.DataRowToModel<Teacher.LevelType>).OutClassCostStandard);
            Assert.Equal(3, Back(TrainImpCourse.ListToTable(new[] { new TrainImpCourse { WorkType = 3 } }), TrainImpCourse.DataRowToModel<TrainImpCourse>).WorkType);
            Assert.Equal(2, Back(TrainOut.TrainOut.ListToTable(new[] { new TrainOut.TrainOut { FiledStatus = 2 } }), TrainOut.TrainOut.DataRowToModel<TrainOut.TrainOut>).FiledStatus);
            // The conversion reuses origin as its result id, so all three values read back can be
            // told apart from defaults.
            var conversion = Back(TrainOut.TrainOutConversion.ListToTable(new[] { new TrainOut.TrainOutConversion { TrainOutResultId = origin, Qualitative = 1, Evaluation = 2 } }), TrainOut.TrainOutConversion.DataRowToModel<TrainOut.TrainOutConversion>);
            Assert.Equal((origin, 1, 2), (conversion.TrainOutResultId, conversion.Qualitative, conversion.Evaluation));
        }

        [Fact]
        public void PlanDetailReadsBothTeacherSources()
        {
            DataTable table = Plan.PlanDetail.ListToTable(new[] { new Plan.PlanDetail() });
            // Columns.Add throws on a duplicate name, so the table from ListToTable has no
            // teacher-source columns. DataRowToModel still fills both properties when a row
            // carries them.
            table.Columns.Add("TeacherSourceA");
            table.Columns.Add("TeacherSourceB");
            table.Rows[0]["TeacherSourceA"] = "内部";
            table.Rows[0]["TeacherSourceB"] = "外部";
            var detail = Plan.PlanDetail.DataRowToModel<Plan.PlanDetail>(table.Rows[0]);
            Assert.Equal(("内部", "外部"), (detail.TeacherSourceA, detail.TeacherSourceB));
        }
    }
}
