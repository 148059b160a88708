/*
 * Integration tests for the outside-training business layer, run with the shared environment
 * fixture's customer token. Each test creates rows under fresh Guids, writes them through the
 * static Add, Update, Delete and InsertTrainOutData calls, and reads them back through GetModel,
 * GetModelByCache, Search or an Excel export. The export tests first add any missing people and
 * companies they name. They then write a workbook to the temp folder and reopen it with NPOI to
 * check cell text. On several of these classes Delete only marks the row, so tests read the
 * deleted record back and expect DelSign 1.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainOut;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.TrainOut;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// Tests in the "environment" collection share its fixture, and xUnit runs the tests of one
    /// collection one at a time, not in parallel.
    /// </summary>
    [Collection("environment")]
    public class TrainOutTests
    {
        /// <summary>
        /// Customer token passed as the first argument to every business call below.
        /// </summary>
        private const string C = EnvironmentFixture.Customer;

        /// <summary>
        /// The cost and the course hang off a random trainee Guid that has no trainee row, and Add
        /// still succeeds. Search treats "Saf%" as a LIKE pattern, so it matches "Safety". After
        /// Delete, Exists turns false and a search limited to DelSign 0 finds nothing.
        /// </summary>
        [Fact]
        public void CostsAndCoursesOfATraineeAreKeptAndSoftDeleted()
        {
            Guid emp = Guid.NewGuid();
            var cost = new M.TrainOutCost { TrainOutCostId = Guid.NewGuid(), TrainOutEmpInfoId = emp, Cost = 120.5m, AddTime = DateTime.Now };
            Assert.True(TrainOutCost.Add(C, cost));
            var course = new M.TrainOutCourse { TrainOutCourseId = Guid.NewGuid(), TrainOutEmpInfoId = emp, CourseName = "Safety", ClassHour = 8, AddTime = DateTime.Now };
            Assert.True(TrainOutCourse.Add(C, course));
            course.ClassHour = 6;
            Assert.True(TrainOutCourse.Update(C, course));

            Assert.Equal(120.5m, TrainOutCost.GetModel(C, cost.TrainOutCostId).Cost);
            Assert.Equal(6m, TrainOutCourse.Search<M.TrainOutCourse>(C, TrainOutEmpInfoId: emp, CourseName: "Saf%").Single().ClassHour);
            Assert.True(TrainOutCost.Delete(C, cost.TrainOutCostId));
            Assert.False(TrainOutCost.Exists(C, cost.TrainOutCostId));
            Assert.Empty(TrainOutCost.Search<M.TrainOutCost>(C, TrainOutEmpInfoId: emp, DelSign: 0));
        }

        /// <summary>
        /// The training and the student are linked only through the shared TrainOutId, and Search
        /// by that id returns exactly one of each. After the student's Delete, the DelSign 0 search
        /// is empty.
        /// </summary>
        [Fact]
        public void OutsideTrainingAndItsStudentsAreFoundByTrip()
        {
            Guid trip = Guid.NewGuid();
            Assert.True(Outsidetraining.Add(C, new M.Outsidetraining { ID = Guid.NewGuid(), TrainDays = 3, TrainHours = 24, ActualCost = 900, TotalCost = 1000, AddTime = DateTime.Now, TrainOutId = trip }));
            var student = new M.StudentInfo { ID = Guid.NewGuid(), HRCode = "H1", Name = "Wang", isContract = 1, TrainOutId = trip, AddTime = DateTime.Now };
            Assert.True(StudentInfo.Add(C, student));

            Assert.Equal(1000, Outsidetraining.Search<M.Outsidetraining>(C, TrainOutId: trip).Single().TotalCost);
            Assert.Equal("Wang", StudentInfo.Search<M.StudentInfo>(C, TrainOutId: trip, DelSign: 0).Single().Name);
            Assert.True(StudentInfo.Delete(C, student.ID));
            Assert.Empty(StudentInfo.Search<M.StudentInfo>(C, TrainOutId: trip, DelSign: 0));
        }

        /// <summary>
        /// The reads must follow each write, 500 after Add and 700 after Update. After Delete,
        /// GetModel still returns the row with DelSign 1 instead of null.
        /// </summary>
        [Fact]
        public void CachedOutsideTrainingFollowsUpdateAndDelete()
        {
            var training = new M.Outsidetraining { ID = Guid.NewGuid(), TrainDays = 2, TrainHours = 16, TotalCost = 500, AddTime = DateTime.Now, TrainOutId = Guid.NewGuid(), DelSign = 0 };
            Assert.True(Outsidetraining.Add(C, training));
            Assert.Equal(500, Outsidetraining.GetModel(C, training.ID).TotalCost);
            training.TotalCost = 700;
            Assert.True(Outsidetraining.Update(C, training));
            Assert.Equal(700, Outsidetraining.GetModel(C, training.ID).TotalCost);
            Assert.True(Outsidetraining.Delete(C, training.ID));
            Assert.Equal(1, Outsidetraining.GetModel(C, training.ID).DelSign);
        }

        /// <summary>
        /// Same pattern for a student: the name read after Update is Liu, and the deleted row is
        /// still returned with DelSign 1.
        /// </summary>
        [Fact]
        public void CachedStudentFollowsUpdateAndDelete()
        {
            var student = new M.StudentInfo { ID = Guid.NewGuid(), HRCode = "H2", Name = "Li", isContract = 1, TrainOutId = Guid.NewGuid(), AddTime = DateTime.Now, DelSign = 0 };
            Assert.True(StudentInfo.Add(C, student));
            Assert.Equal("Li", StudentInfo.GetModel(C, student.ID).Name);
            student.Name = "Liu";
            Assert.True(StudentInfo.Update(C, student));
            Assert.Equal("Liu", StudentInfo.GetModel(C, student.ID).Name);
            Assert.True(StudentInfo.Delete(C, student.ID));
            Assert.Equal(1, StudentInfo.GetModel(C, student.ID).DelSign);
        }

        /// <summary>
        /// GetModelByCache must show each write at once: 80 after Add, 95 after Update, DelSign 1
        /// after Delete. A stale cached copy left by Update or Delete would fail this test.
        /// </summary>
        [Fact]
        public void CachedCostFollowsUpdateAndDelete()
        {
            var cost = new M.TrainOutCost { TrainOutCostId = Guid.NewGuid(), TrainOutEmpInfoId = Guid.NewGuid(), Cost = 80m, AddTime = DateTime.Now, DelSign = 0 };
            Assert.True(TrainOutCost.Add(C, cost));
            Assert.Equal(80m, TrainOutCost.GetModelByCache(C, cost.TrainOutCostId).Cost);
            cost.Cost = 95m;
            Assert.True(TrainOutCost.Update(C, cost));
            Assert.Equal(95m, TrainOutCost.GetModelByCache(C, cost.TrainOutCostId).Cost);
            Assert.True(TrainOutCost.Delete(C, cost.TrainOutCostId));
            Assert.Equal(1, TrainOutCost.GetModelByCache(C, cost.TrainOutCostId).DelSign);
        }

        [Fact]
        public void CachedCourseFollowsUpdateAndDelete()
        {
            var course = new M.TrainOutCourse { TrainOutCourseId = Guid.NewGuid(), TrainOutEmpInfoId = Guid.NewGuid(), CourseName = "Welding", ClassHour = 4, AddTime = DateTime.Now, DelSign = 0 };
            Assert.True(TrainOutCourse.Add(C, course));
            Assert.Equal(4m, TrainOutCourse.GetModelByCache(C, course.TrainOutCourseId).ClassHour);
            course.ClassHour = 10;
            Assert.True(TrainOutCourse.Update(C, course));
            Assert.Equal(10m, TrainOutCourse.GetModelByCache(C, course.TrainOutCourseId).ClassHour);
            Assert.True(TrainOutCourse.Delete(C, course.TrainOutCourseId));
            Assert.Equal(1, TrainOutCourse.GetModelByCache(C, course.TrainOutCourseId).DelSign);
        }

        /// <summary>
        /// Builds a trip for the given company, running from midnight on 1 March to midnight on 4
        /// March 2031, with budget 500. The HostUnit element in ExtendData shows up as its own
        /// export column. Creator toa and CompanyName Plant TO also appear in export cells, so
        /// changing them breaks the expected rows.
        /// </summary>
        private static M.TrainOut Trip(string company, string name) => new M.TrainOut
        {
            TrainOutId = Guid.NewGuid(), CompanyId = company, CompanyName = "Plant TO", ProjName = name, BeginTime = new DateTime(2031, 3, 1), EndTime = new DateTime(2031, 3, 4), TrainingLocation = "Beijing", CostBudgeting = 500,
            AuditState = 1, IsInnerOrOut = 1, YearInfo = 2031, MonthInfo = 3, PeopleLimitNum = 1, Creator = "toa", AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root><HostUnit>Academy</HostUnit></root>"
        };

        /// <summary>
        /// Trainees carry only a username and company TOE. Tests read TrainOutEmpInfoId back from
        /// these objects after InsertTrainOutData to link costs, results and cached reads to them.
        /// </summary>
        private static M.TrainOutEmpInfo Trainee(string username) => new M.TrainOutEmpInfo { Username = username, CompanyId = "TOE", ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };

        /// <summary>
        /// InsertTrainOutData writes the trip, its trainees and its certificates in one call. The
        /// certificates are then found with the trip id as ProjId and ProjType 603011. Ordinal
        /// ordering keeps the comparison of the two certificate names independent of the current
        /// culture.
        /// </summary>
        [Fact]
        public void TripIsSavedWithItsTraineesAndCertificates()
        {
            var trip = Trip("TOI", "Safety trip");
            var certificates = new[] { "焊工证", "电工证" }.Select(n => new M.TrainOutCertificate { CertificateTypeId = Guid.NewGuid(), CertificateName = n }).ToList();
            Assert.True(TrainOut.TrainOut.InsertTrainOutData(C, trip, new[] { Trainee("to1"), Trainee("to2") }.ToList(), certificates));

            Assert.Equal("Safety trip", TrainOut.TrainOut.GetModel(C, trip.TrainOutId).ProjName);
            Assert.Equal(new[] { "to1", "to2" }, TrainOutEmpInfo.Search<M.TrainOutEmpInfo>(C, TrainOutId: trip.TrainOutId).Select(e => e.Username).OrderBy(x => x));
            Assert.Equal(new[] { "焊工证", "电工证" }, TrainOutCertificate.Search<M.TrainOutCertificate>(C, ProjId: trip.TrainOutId, ProjType: 603011, DelSign: 0).Select(c => c.CertificateName).OrderBy(x => x, StringComparer.Ordinal));
        }

        /// <summary>
        /// The trip runs from 1 to 4 March. Three windows must all return it: one inside it (2–3),
        /// one starting on its last day (4–9) and one ending on its first day (20 Feb–1 Mar). So
        /// both bounds count as touching. The window 5–9 March starts after the trip ends and must
        /// not return it.
        /// </summary>
        [Fact]
        public void ValidTrainsIncludeTripsSpanningOrTouchingTheWindow()
        {
            var trip = Trip("TOV", "Trip V");
            Assert.True(TrainOut.TrainOut.InsertTrainOutData(C, trip, new[] { Trainee("to8") }.ToList(), new System.Collections.Generic.List<M.TrainOutCertificate>()));

            foreach (var (begin, end) in new[] { (new DateTime(2031, 3, 2), new DateTime(2031, 3, 3)), (new DateTime(2031, 3, 4), new DateTime(2031, 3, 9)), (new DateTime(2031, 2, 20), new DateTime(2031, 3, 1)) })
                Assert.Contains(trip.TrainOutId, TrainOut.TrainOut.GetValidTrainByDate(C, begin, end).AsEnumerable().Select(r => r.Field<Guid>("TrainOutId")));
            Assert.DoesNotContain(trip.TrainOutId, TrainOut.TrainOut.GetValidTrainByDate(C, new DateTime(2031, 3, 5), new DateTime(2031, 3, 9)).AsEnumerable().Select(r => r.Field<Guid>("TrainOutId")));
        }

        /// <summary>
        /// GetModel and Exists take the trip id as well as the result id, so a random trip id makes
        /// Exists false even though the result row exists. After Delete, Search by the trip returns
        /// nothing.
        /// </summary>
        [Fact]
        public void WholeResultOfATripIsFoundOnlyUnderItsTrip()
        {
            var whole = new M.TrainOutWholeResult { WholeResultId = Guid.NewGuid(), TrainOutId = Guid.NewGuid(), AuditState = 4, Creator = "toa", AddTime = DateTime.Now };
            Assert.True(TrainOutWholeResult.Add(C, whole));
            whole.AuditState = 1;
            Assert.True(TrainOutWholeResult.Update(C, whole));
            Assert.Equal(1, TrainOutWholeResult.GetModel(C, whole.WholeResultId, whole.TrainOutId).AuditState);
            Assert.False(TrainOutWholeResult.Exists(C, whole.WholeResultId, Guid.NewGuid()));
            Assert.True(TrainOutWholeResult.Delete(C, whole.WholeResultId));
            Assert.Empty(TrainOutWholeResult.Search<M.TrainOutWholeResult>(C, TrainOutId: whole.TrainOutId));
        }

        /// <summary>
        /// GetModelByCache applies its optional filters instead of returning any cached hit. The
        /// trip is in company TOC and the trainee in TOE, so asking with TOX gives null. The whole
        /// result is found only under its own trip id.
        /// </summary>
        [Fact]
        public void CachedReadsKeepTheirCompanyAndTripFilters()
        {
            var trip = Trip("TOC", "Trip cached");
            var trainee = Trainee("to9");
            Assert.True(TrainOut.TrainOut.InsertTrainOutData(C, trip, new[] { trainee }.ToList(), new System.Collections.Generic.List<M.TrainOutCertificate>()));
            var whole = new M.TrainOutWholeResult { WholeResultId = Guid.NewGuid(), TrainOutId = trip.TrainOutId, AuditState = 4, Creator = "toa", AddTime = DateTime.Now };
            Assert.True(TrainOutWholeResult.Add(C, whole));

            Assert.NotNull(TrainOut.TrainOut.GetModelByCache(C, trip.TrainOutId));
            Assert.Null(TrainOut.TrainOut.GetModelByCache(C, trip.TrainOutId, "TOX"));
            Assert.NotNull(TrainOutEmpInfo.GetModelByCache(C, trainee.TrainOutEmpInfoId));
            Assert.Null(TrainOutEmpInfo.GetModelByCache(C, trainee.TrainOutEmpInfoId, "TOX"));
            Assert.NotNull(TrainOutWholeResult.GetModelByCache(C, whole.WholeResultId, trip.TrainOutId));
            Assert.Null(TrainOutWholeResult.GetModelByCache(C, whole.WholeResultId, Guid.NewGuid()));
        }

        /// <summary>
        /// Trip A gets a trainee result and a whole result, both with AuditState 4, while Trip B
        /// gets neither. The export must still list both trips, one row each under the header.
        /// </summary>
        [Fact]
        public void ExportListsEachTripWithItsOpenTrainees()
        {
            // Export cells show people as Name[Username], so the creator and trainees are added to
            // the people table when missing. The check avoids adding them a second time on later
            // runs.
            foreach (var (user, name) in new[] { ("to3", "Zhou"), ("to4", "Wu"), ("toa", "Admin") })
                if (NetTrmp.Common.BLL.People.GetModel(user) == null) NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = user, Name = name, RegTime = DateTime.Now });
            var first = Trip("TOE", "Trip A");
            var trainee = Trainee("to3");
            Assert.True(TrainOut.TrainOut.InsertTrainOutData(C, first, new[] { trainee }.ToList(), new System.Collections.Generic.List<M.TrainOutCertificate>()));
            Assert.True(TrainOut.TrainOut.InsertTrainOutData(C, Trip("TOE", "Trip B"), new[] { Trainee("to4") }.ToList(), new System.Collections.Generic.List<M.TrainOutCertificate>()));
            Assert.True(TrainOutResult.Add(C, new M.TrainOutResult { TrainOutResultId = Guid.NewGuid(), TrainOutEmpInfoId = trainee.TrainOutEmpInfoId, AuditState = 4, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() }));
            Assert.True(TrainOutWholeResult.Add(C, new M.TrainOutWholeResult { WholeResultId = Guid.NewGuid(), TrainOutId = first.TrainOutId, AuditState = 4, AddTime = DateTime.Now }));

            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            // Company TOE limits the export to these trips. With IsInnerOrOut and TrainOutStatus
            // at -1, both trips appear even though each is stored with IsInnerOrOut 1 and
            // AuditState 1.
            var export = new ExportTrainOut { CustomerToken = C, CompanyId = "TOE", IsInnerOrOut = -1, TrainOutStatus = -1, SaveFilePath = path };
            // The assert message joins the export's collected errors, so a failing run shows why.
            Assert.True(export.BeginWorkSynchronization(), string.Join(";", export.Errors.Select(e => e.ShowMessage + e.Exception)));
            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                // LastRowNum is zero-based, so 2 means a header row plus exactly two data rows.
                Assert.Equal(2, sheet.LastRowNum);
                // Cells 1 to 14 of each row go into a zero-based array, so array index c holds
                // cell c+1, and a missing cell becomes null. Rows are sorted by trip name, so Trip
                // A comes first whatever order the export writes.
                var rows = new[] { sheet.GetRow(1), sheet.GetRow(2) }.Select(r => Enumerable.Range(1, 14).Select(c => r.GetCell(c)?.ToString()).ToArray()).OrderBy(r => r[0]).ToList();
                // The positions checked are trip name, creator, creator display name, company,
                // location, HostUnit and budget. After those come the whole-result text, a
                // progress text ending in (0/1), an empty cell, and the trainee list with a
                // semicolon after each person.
                int[] cols = { 0, 1, 2, 3, 6, 7, 8, 10, 11, 12, 13 };
                Assert.Equal(new[] { "Trip A", "toa", "Admin[toa]", "Plant TO", "Beijing", "Academy", "500", "通过", "未完成(0/1)", "", "Zhou[to3];" }, cols.Select(c => rows[0][c]));
                // Trip B has no whole result, yet it shows the same progress text and an empty
                // cell. Only its name and trainee list differ.
                Assert.Equal(new[] { "Trip B", "未完成(0/1)", "", "Wu[to4];" }, new[] { rows[1][0], rows[1][11], rows[1][12], rows[1][13] });
            }
        }

        /// <summary>
        /// Both trainees get a cost and a result with AuditState 1. Cell 10 of the export must hold
        /// their sum, 300.5 + 200 = 500.5, next to the 500 budget in cell 9.
        /// </summary>
        [Fact]
        public void ExportSumsTheCostsOfApprovedTrainees()
        {
            foreach (var (user, name) in new[] { ("to5", "Zhao"), ("to6", "Sun"), ("toa", "Admin") })
                if (NetTrmp.Common.BLL.People.GetModel(user) == null) NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = user, Name = name, RegTime = DateTime.Now });
            var trip = Trip("TOF", "Trip C");
            var trainees = new[] { Trainee("to5"), Trainee("to6") };
            Assert.True(TrainOut.TrainOut.InsertTrainOutData(C, trip, trainees.ToList(), new System.Collections.Generic.List<M.TrainOutCertificate>()));
            foreach (var (trainee, cost) in new[] { (trainees[0], 300.5m), (trainees[1], 200m) })
            {
                Assert.True(TrainOutCost.Add(C, new M.TrainOutCost { TrainOutCostId = Guid.NewGuid(), TrainOutEmpInfoId = trainee.TrainOutEmpInfoId, Cost = cost, AddTime = DateTime.Now }));
                Assert.True(TrainOutResult.Add(C, new M.TrainOutResult { TrainOutResultId = Guid.NewGuid(), TrainOutEmpInfoId = trainee.TrainOutEmpInfoId, AuditState = 1, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() }));
            }

            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            var export = new ExportTrainOut { CustomerToken = C, CompanyId = "TOF", IsInnerOrOut = -1, TrainOutStatus = -1, SaveFilePath = path };
            Assert.True(export.BeginWorkSynchronization(), string.Join(";", export.Errors.Select(e => e.ShowMessage + e.Exception)));
            using (var s = File.OpenRead(path))
            {
                var row = WorkbookFactory.Create(s).GetSheetAt(0).GetRow(1);
                Assert.Equal(new[] { "Trip C", "500", "500.5" }, new[] { 1, 9, 10 }.Select(c => row.GetCell(c).ToString()));
            }
        }

        /// <summary>
        /// The trip ends at 17:00 on 4 March, while the filter's end date is only 2031-03-04. Both
        /// exports must still include it, so the end bound covers that whole last day and not just
        /// its midnight.
        /// </summary>
        [Fact]
        public void ExportsKeepATripEndingLateOnTheLastDay()
        {
            foreach (var (user, name) in new[] { ("to7", "Qian"), ("toa", "Admin") })
                if (NetTrmp.Common.BLL.People.GetModel(user) == null) NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = user, Name = name, RegTime = DateTime.Now });
            // The per-company export needs company TOG in the company table, so it is added when
            // missing.
            if (NetTrmp.Common.BLL.Company.GetModel("TOG") == null)
                NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "TOG", Name = "Plant TOG", Parent = "0", State = 1 });
            var trip = Trip("TOG", "Trip G");
            trip.EndTime = new DateTime(2031, 3, 4, 17, 0, 0);
            Assert.True(TrainOut.TrainOut.InsertTrainOutData(C, trip, new[] { Trainee("to7") }.ToList(), new System.Collections.Generic.List<M.TrainOutCertificate>()));

            string byCompany = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx"), list = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            Assert.True(new ExportCompany { CustomerToken = C, CompanyId = "TOG", IsInnerOrOut = -1, BeginTrainingTime = "2031-03-01", EndTrainingTime = "2031-03-04", SortField1s = "CompanyName", SaveFilePath = byCompany }.BeginWorkSynchronization());
            Assert.True(new ExportTrainOut { CustomerToken = C, CompanyId = "TOG", IsInnerOrOut = -1, TrainOutStatus = -1, BeginTrainingTime = "2031-03-01", EndTrainingTime = "2031-03-04", SaveFilePath = list }.BeginWorkSynchronization());
            using (var s = File.OpenRead(byCompany))
                Assert.Equal("1", WorkbookFactory.Create(s).GetSheetAt(0).GetRow(1).GetCell(2).ToString());
            using (var s = File.OpenRead(list))
                Assert.Equal("Trip G", WorkbookFactory.Create(s).GetSheetAt(0).GetRow(1)?.GetCell(1).ToString());
        }
    }
}
