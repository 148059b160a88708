/*
 * Drives the implementation-process business layer against the shared test database: budgets,
 * courses, notices and quotas, students, sign-in sheets, exams and programs, together with their
 * imports, Excel and Word exports and audit callbacks. The constructor seeds the people ip01, ip02
 * and ip03 once per database, because xUnit builds a new instance for every test. Audit tests
 * subscribe a temporary queue with Subscribe, call OnAuditCompleted and wait up to ten seconds for
 * the matching message. Plan rows come from PlanWithTwoPeriods, through direct SQL, and from
 * MonthDetail, through PlanMonth.Detail. Exports are read back with NPOI from env.Root or the
 * application base directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.XWPF.UserModel;
using System.Data;
using System.Data.SqlClient;
using DBConnection = TortaVia.NetTrmp.TrainPlan.SQLServerDAL.DBConnection;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Apply.Import;
using TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Export;
using TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Import;
using TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.SignIn;
using TortaVia.Stubs.SmtpLoopback;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using PeopleModel = TortaVia.NetTrmp.Common.Model.People;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class ImplementProcessTests
    {
        private const string C = EnvironmentFixture.Customer;
        /// <summary>
        /// xUnit injects the collection's fixture; its Root is the folder the export tests write
        /// to.
        /// </summary>
        private readonly EnvironmentFixture env;

        public ImplementProcessTests(EnvironmentFixture env)
        {
            this.env = env;
            // A new class instance is built for every test, so the seed people are added only
            // while ip01 is not yet stored.
            if (NetTrmp.Common.BLL.People.GetModel("ip01") != null) return;
            NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "IPC", Name = "Plant IP", Parent = "0", State = 1 });
            // ip01's sex, WorkNo and company are checked later by the student, sign-in and import
            // tests.
            NetTrmp.Common.BLL.People.Add(new PeopleModel { Username = "ip01", Name = "Zhang", WorkNo = "W01", Company = "IPC", sex = "男", Job = "Operator", RegTime = DateTime.Now });
            // ip02 sits in IPC:01, which the ApplyImport test still counts inside PeopleRange IPC.
            NetTrmp.Common.BLL.People.Add(new PeopleModel { Username = "ip02", Name = "Li", WorkNo = "W02", Company = "IPC:01", sex = "女", RegTime = DateTime.Now });
            // ip03 is outside IPC and is the applicant that the import range check rejects.
            NetTrmp.Common.BLL.People.Add(new PeopleModel { Username = "ip03", Name = "Wang", Company = "OTH", RegTime = DateTime.Now });
        }

        /// <summary>
        /// StudentName is just the id, so an export that shows the staff name proves the name comes
        /// from the People record; source separates hand-added students (0) from those copied from
        /// an application (1).
        /// </summary>
        private static M.TrainingStudent Student(Guid program, string id, int source) => new M.TrainingStudent
        { TrainingStudentId = Guid.NewGuid(), TrainingProgramId = program, StudentId = id, StudentName = id, CompanyName = "Plant IP", Source = source, AddTime = DateTime.Now };

        /// <summary>The company of customer "demo" (other test classes may have registered it first with their own company).</summary>

        /// <summary>Subscribes a temporary queue; the returned event is set when a message matching the filter arrives.</summary>
        private static ManualResetEventSlim Subscribe<T>(string typeId, ExchangeTypeEnum exchange, string routeKey, Func<string, T, bool> match)
        {
            var done = new ManualResetEventSlim();
            // The handler returns true for every delivered message, matched or not, and only a
            // match sets the event; tests subscribe before they trigger the callback.
            NetTrmpEnvironment.MessageQueue.SetCustomer(new CustomerSetting<T>
            { MessageTypeId = typeId, TempCustomer = true, ExchangeType = exchange, RouteKey = routeKey, Action = (key, msg) => { if (match(key, msg)) done.Set(); return true; } });
            return done;
        }

        private static string WordText(string file)
        {
            using (var s = File.OpenRead(file))
            {
                var doc = new XWPFDocument(s);
                // Paragraph texts first, then the text of every cell of every table, joined by
                // "|", so Contains checks find a value wherever the template placed it.
                return string.Join("|", doc.Paragraphs.Select(p => p.Text).Concat(doc.Tables.SelectMany(t => t.Rows).SelectMany(r => r.GetTableCells()).Select(c => c.GetText())));
            }
        }

        private static IRow ReadRow(string path, int row)
        {
            // The file is reopened on each call; GetRow yields null for a row that was never
            // written, which the sign-in test relies on.
            using (var s = File.OpenRead(path)) return WorkbookFactory.Create(s).GetSheetAt(0).GetRow(row);
        }

        [Fact]
        public void BudgetIsMaintainedAndExportedWithItsCostType()
        {
            Guid program = Guid.NewGuid(), type = Guid.NewGuid();
            // The cost type must exist for the export to show its name Meals.
            Assert.True(NetTrmp.TrainPlan.BLL.Common.CostType.Add(C, new NetTrmp.TrainPlan.Model.Common.CostType { Id = type, Name = "Meals", add_time = DateTime.Now }));
            var budget = new M.TrainingBudget { TrainingBudgetId = Guid.NewGuid(), TrainingProgramId = program, CostTypeId = type, Cost = 80m, AddTime = DateTime.Now };
            Assert.True(TrainingBudget.Add(C, budget));
            budget.Cost = 95.5m;
            budget.Remark = "lunch";
            Assert.True(TrainingBudget.Update(C, budget));
            // The updated Cost 95.5 replaced the 80 given at Add.
            Assert.Equal(95.5m, TrainingBudget.GetModel(C, budget.TrainingBudgetId).Cost);

            string path = Path.Combine(env.Root, "cost.xlsx");
            Assert.True(new ExportCost { CustomerToken = C, TrainingProgramIds = program, SaveFilePath = path }.BeginWorkSynchronization());
            var row = ReadRow(path, 1);
            // Column 1 carries the cost type's name rather than its id, and column 3 the remark
            // set through Update.
            Assert.Equal("Meals", row.GetCell(1).StringCellValue);
            Assert.Equal("lunch", row.GetCell(3).StringCellValue);

            Assert.True(TrainingBudget.Delete(C, budget.TrainingBudgetId));
            // After Delete, Exists reports false for the budget id.
            Assert.False(TrainingBudget.Exists(C, budget.TrainingBudgetId));
        }

        [Fact]
        public void CoursesOfAProgramAreListedInTheirOrder()
        {
            Guid program = Guid.NewGuid();
            // Orders 2 is inserted first, so the expected order below can only come from sorting
            // by Orders, not from insertion order.
            foreach (var order in new[] { 2, 1 })
                Assert.True(TrainingCourseArrangement.Add(C, new M.TrainingCourseArrangement { TrainingCourseId = Guid.NewGuid(), TrainingProgramId = program, CourseTitle = "Lesson " + order, Orders = order, CountClassHour = order, BeginTime = DateTime.Today, EndTime = DateTime.Today, AddTime = DateTime.Now }));
            var page = new NetTrmp.Common.Model.PageInfo { SortField1 = "Orders" };
            Assert.Equal(new[] { "Lesson 1", "Lesson 2" }, TrainingCourseArrangement.Search<M.TrainingCourseArrangement>(C, TrainingProgramId: program, pageInfo: page).Select(c => c.CourseTitle));
        }

        [Fact]
        public void NoticeQuotasAreRemovedByNoticeAndNeverWithoutAnId()
        {
            Guid notice = Guid.NewGuid();
            // The Add results are not asserted; the count below shows that both quotas were
            // stored.
            foreach (var company in new[] { "A", "B" })
                TrainingNoticeQuota.Add(C, new M.TrainingNoticeQuota { NoticeQuotaId = Guid.NewGuid(), TrainingNoticeId = notice, Company = company, QuotaNum = 3, AddTime = DateTime.Now });
            var user = new M.TrainingNoticeUser { NoticeUser = Guid.NewGuid(), TrainingNoticeId = notice, UserId = "ip01", UserName = "Zhang", AddTime = DateTime.Now };
            Assert.True(TrainingNoticeUser.Add(C, user));
            Assert.Equal("Zhang", TrainingNoticeUser.GetModel(C, user.NoticeUser).UserName);
            var group = new M.TrainingNoticeGroupUser { GroupUserId = Guid.NewGuid(), GroupId = Guid.NewGuid(), UserId = "ip02", UserName = "Li", AddTime = DateTime.Now };
            Assert.True(TrainingNoticeGroupUser.Add(C, group));
            Assert.Equal("ip02", TrainingNoticeGroupUser.Search<M.TrainingNoticeGroupUser>(C, GroupId: group.GroupId).Single().UserId);

            // Delete with neither an id nor a notice returns false and removes nothing, as the
            // count of 2 confirms.
            Assert.False(TrainingNoticeQuota.Delete(C));
            Assert.Equal(2, TrainingNoticeQuota.Search<M.TrainingNoticeQuota>(C, TrainingNoticeId: notice).Count);
            // Deleting by notice removes both quotas of that notice.
            Assert.True(TrainingNoticeQuota.Delete(C, TrainingNoticeId: notice));
            Assert.Empty(TrainingNoticeQuota.Search<M.TrainingNoticeQuota>(C, TrainingNoticeId: notice));
        }

        [Fact]
        public void CachedNoticeQuotaIsGoneAfterDeleteByIdOrByNotice()
        {
            Guid notice = Guid.NewGuid();
            var quotas = new[] { "A", "B" }.Select(company => new M.TrainingNoticeQuota { NoticeQuotaId = Guid.NewGuid(), TrainingNoticeId = notice, Company = company, QuotaNum = 3, AddTime = DateTime.Now }).ToList();
            foreach (var quota in quotas)
            {
                Assert.True(TrainingNoticeQuota.Add(C, quota));
                // Reading through GetModelByCache puts each quota into the cache before the
                // deletes.
                Assert.Equal(3, TrainingNoticeQuota.GetModelByCache(C, quota.NoticeQuotaId).QuotaNum);
            }
            Assert.True(TrainingNoticeQuota.Delete(C, quotas[0].NoticeQuotaId));
            // Deleting by id clears that quota's cached copy.
            Assert.Null(TrainingNoticeQuota.GetModelByCache(C, quotas[0].NoticeQuotaId));
            Assert.True(TrainingNoticeQuota.Delete(C, TrainingNoticeId: notice));
            // Deleting by notice also clears the cached copy of the other quota, although its own
            // id was never deleted.
            Assert.Null(TrainingNoticeQuota.GetModelByCache(C, quotas[1].NoticeQuotaId));
        }

        [Fact]
        public void ApplicantsBecomeStudentsAndAreRemovedBySource()
        {
            Guid program = Guid.NewGuid(), apply = Guid.NewGuid();
            // An application detail row for ip01 that gives no sex.
            Assert.True(StuApplyDetail.Add(C, new M.StuApplyDetail { ID = Guid.NewGuid(), ApplyID = apply, Username = "ip01", Name = "Zhang", Company = "IPC", CompanyName = "Plant IP", AddTime = DateTime.Now }));
            // Copies the application's detail rows into the program as students; they come back
            // below with Source 1.
            TrainingStudent.SaveTrainingStudnet(C, apply, program);
            // ip02 is added by hand with Source 0.
            TrainingStudent.Add(C, Student(program, "ip02", 0));

            var applied = TrainingStudent.Search<M.TrainingStudent>(C, TrainingProgramId: program, Source: 1).Single();
            // The sex is taken from ip01's staff record, since the detail row has none.
            Assert.Equal("男", applied.Sex);
            // searchText matches part of the student id.
            Assert.Equal("ip02", TrainingStudent.Search<M.TrainingStudent>(C, TrainingProgramId: program, searchText: "p02").Single().StudentId);
            Assert.True(TrainingStudent.StudentDelete(C, trainingProgramId: program, source: 1));
            // Deleting by source 1 removes ip01 and leaves the hand-added ip02.
            Assert.Equal("ip02", TrainingStudent.Search<M.TrainingStudent>(C, TrainingProgramId: program).Single().StudentId);
        }

        /// <summary>Writes the rows into a new workbook from row 0, or into the workbook at path below its header, and saves it.</summary>
        private static string Fill(string path, params string[][] rows)
        {
            IWorkbook book;
            // An existing file keeps its header in row 0 and data goes from row 1; a new workbook
            // has no header, so callers pass it as the first row.
            int first = File.Exists(path) ? 1 : 0;
            if (first == 1) using (var s = File.OpenRead(path)) book = WorkbookFactory.Create(s);
            else { book = new XSSFWorkbook(); book.CreateSheet(); }
            var sheet = book.GetSheetAt(0);
            for (int r = 0; r < rows.Length; r++)
                for (int c = 0; c < rows[r].Length; c++) (sheet.GetRow(r + first) ?? sheet.CreateRow(r + first)).CreateCell(c).SetCellValue(rows[r][c]);
            using (var file = File.Create(path)) book.Write(file);
            return path;
        }

        [Fact]
        public void StudentTemplateFilledWithAnUnknownPersonIsRejectedThenTheKnownOneIsAdded()
        {
            Guid program = Guid.NewGuid();
            string path = Path.Combine(env.Root, "students.xlsx");
            Assert.True(new StudentImportTemplate { SaveFilePath = path }.BeginWorkSynchronization());
            // The template's header text sits in cell 0 of row 0; Fill then writes the data below
            // it.
            Assert.Equal("员工号", ReadRow(path, 0).GetCell(0).StringCellValue);
            Fill(path, new[] { "ip01", "Zhang" }, new[] { "ghost", "Nobody" });

            var import = new TrainingStudentImport { OpenFilePath = path, CustomerToken = C, TrainingProgramId = program, CurUsername = "admin" };
            // ghost has no staff record, so the import fails.
            Assert.False(import.BeginWorkSynchronization());
            Assert.Contains("ghost", Assert.Single(import.Errors).ShowMessage);
            // ip01, which is valid, was not added either: the import stores nothing when any row
            // fails.
            Assert.Empty(TrainingStudent.Search<M.TrainingStudent>(C, TrainingProgramId: program));

            // Overwrites rows 1 and 2 of the same file, ghost becoming ip02.
            Fill(path, new[] { "ip01", "Zhang" }, new[] { "ip02", "Li" });
            Assert.True(new TrainingStudentImport { OpenFilePath = path, CustomerToken = C, TrainingProgramId = program, CurUsername = "admin" }.BeginWorkSynchronization());
            // CompanyName Plant IP comes from ip01's company IPC, as the sheet carries only id and
            // name.
            Assert.Equal("Plant IP", TrainingStudent.Search<M.TrainingStudent>(C, TrainingProgramId: program, StudentId: "ip01").Single().CompanyName);
        }

        [Fact]
        public void AnEmployeeListedTwiceInTheStudentSheetIsAddedOnce()
        {
            Guid program = Guid.NewGuid();
            // Fill writes a new file here, so the header is passed as the first row; ip01 appears
            // twice.
            string path = Fill(Path.Combine(env.Root, "students-twice.xlsx"), new[] { "员工号", "姓名" }, new[] { "ip01", "Zhang" }, new[] { "ip01", "Zhang" });
            // The repeated employee is not an error for this import.
            Assert.True(new TrainingStudentImport { OpenFilePath = path, CustomerToken = C, TrainingProgramId = program, CurUsername = "admin" }.BeginWorkSynchronization());
            // ip01 is stored once.
            Assert.Single(TrainingStudent.Search<M.TrainingStudent>(C, TrainingProgramId: program));
        }

        [Fact]
        public void ApplicantsOutsideTheImportersCompaniesAreRejected()
        {
            // With PeopleRange IPC, ip02 in IPC:01 is inside the range and ip03 in OTH outside it.
            var import = new ApplyImport { OpenFilePath = Fill(Path.Combine(env.Root, "apply.xlsx"), new[] { "用户名", "姓名" }, new[] { "ip02", "Li" }, new[] { "ip03", "Wang" }), CustomerToken = C, PeopleRange = "IPC" };
            Assert.False(import.BeginWorkSynchronization());
            // Only ip03 produces an error.
            Assert.Contains("管辖范围", Assert.Single(import.Errors).ShowMessage);
            // The import fails as a whole yet still lists ip02 in addStudentList.
            Assert.Equal("ip02", Assert.Single(import.addStudentList).Username);
        }

        [Fact]
        public void SignInSheetListsKnownStudentsWithOneColumnPerPeriod()
        {
            Guid program = Guid.NewGuid();
            // One sign-in record is stored and found by its program.
            Assert.True(TrainingSignIn.Add(C, new M.SignIn.TrainingSignIn { TrainingSignInId = Guid.NewGuid(), TrainingProgramId = program, SignInId = Guid.NewGuid(), AddTime = DateTime.Now }));
            Assert.Single(TrainingSignIn.Search<M.SignIn.TrainingSignIn>(C, TrainingProgramId: program));
            TrainingStudent.Add(C, Student(program, "ip01", 0));
            // ghost has no staff record.
            TrainingStudent.Add(C, Student(program, "ghost", 0));

            string path = Path.Combine(env.Root, "signin.xlsx");
            // Two periods, the second with equal begin and end times.
            var periods = new List<SignModel> { new SignModel { Begin = DateTime.Today, End = DateTime.Today.AddHours(2) }, new SignModel { Begin = DateTime.Today.AddDays(1), End = DateTime.Today.AddDays(1) } };
            Assert.True(new ExportSignInTable { CustomerToken = C, TrainingProgramId = program, SignList = periods, SaveFilePath = path }.BeginWorkSynchronization());
            // LastCellNum is one past the last cell index, so the header has six cells: four fixed
            // columns plus one per period.
            Assert.Equal(6, ReadRow(path, 0).LastCellNum);
            var row = ReadRow(path, 1);
            // Name and WorkNo come from ip01's staff record; the student row itself holds ip01 as
            // its name.
            Assert.Equal("Zhang", row.GetCell(1).StringCellValue);
            Assert.Equal("W01", row.GetCell(2).StringCellValue);
            // ghost gets no row, so only students with a staff record are listed.
            Assert.Null(ReadRow(path, 2));
        }

        [Fact]
        public void ExamsEvaluationsAndPreparersOfAProgramAreMaintained()
        {
            Guid program = Guid.NewGuid();
            Assert.True(TrainingExam.Add(C, new M.TrainingExam { TrainingExamId = Guid.NewGuid(), TrainingProgramId = program, ExamName = "Final", ExamType = "written", BeginTime = DateTime.Today, EndTime = DateTime.Today, AddTime = DateTime.Now }));
            Assert.Equal("Final", TrainingExam.Search<M.TrainingExam>(C, TrainingProgramId: program).Single().ExamName);
            Assert.True(TrainingEvaluate.Add(C, new M.TrainingEvaluate { TrainingEvaluateId = Guid.NewGuid(), TrainingProgramId = program, EvaluateId = "EV1", AddTime = DateTime.Now }));
            Assert.Single(TrainingEvaluate.Search<M.TrainingEvaluate>(C, TrainingProgramId: program));
            var prepared = new M.TrainingPreparedBy { PreparedById = Guid.NewGuid(), TrainingProgramId = program, IsComplete = 1, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(TrainingPreparedBy.Add(C, prepared));
            // TrainingPreparedBy takes the program id as well as its own id for Exists and Delete.
            Assert.True(TrainingPreparedBy.Exists(C, prepared.PreparedById, program));
            Assert.True(TrainingPreparedBy.Delete(C, prepared.PreparedById, program));
            Assert.False(TrainingPreparedBy.Exists(C, prepared.PreparedById, program));
        }

        [Fact]
        public void ApprovedNoticeIsPublishedUnderItsCustomerAndResult()
        {
            // AuditState is StepResult.Audit; its name is expected as the second part of the
            // routing key.
            var notice = new M.TrainingNotice { TrainingNoticeId = Guid.NewGuid(), TrainingProgramId = Guid.NewGuid(), Company = "IPC", AuditState = (int)Audit.Model.Constants.StepResult.Audit, TrainingPurpose = "Safety", AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(TrainingNotice.Add(C, notice));

            M.TrainingNotice got = null;
            string gotKey = null;
            // The topic pattern demo.* accepts any result for customer demo; the filter keeps only
            // this notice and records its key and body.
            var done = Subscribe<M.TrainingNotice>(M.TrainingNotice.MessageTypeId, ExchangeTypeEnum.Topic, "demo.*", (key, msg) => { if (msg.TrainingNoticeId != notice.TrainingNoticeId) return false; got = msg; gotKey = key; return true; });
            new TrainingNotice().OnAuditCompleted(notice.TrainingNoticeId, Guid.Empty, EnvironmentFixture.DemoCompany());
            // Wait returns false after ten seconds without a match, which fails the test.
            Assert.True(done.Wait(10000));
            // The key is the customer followed by the notice's audit result.
            Assert.Equal("demo.Audit", gotKey);
            // The message carries the stored notice's fields.
            Assert.Equal("Safety", got.TrainingPurpose);
        }

        [Fact]
        public void ApprovedApplicationFormEnrolsItsPeopleAndIsPublished()
        {
            Guid program = Guid.NewGuid();
            // The enrolment links to the program through ProjID.
            var apply = new M.StuApply { ID = Guid.NewGuid(), ProjID = program, Name = "Welding", AddTime = DateTime.Now };
            Assert.True(StuApply.Add(C, apply));
            // The form points to the enrolment through StuID and has already passed.
            var form = new M.StuForm { ID = Guid.NewGuid(), StuID = apply.ID, ProjType = 1, AuditState = (int)Audit.Model.Constants.StepResult.Pass, AddTime = DateTime.Now };
            Assert.True(StuForm.Add(C, form));
            // The applicant belongs to the form: ApplyID is the form's id, not the enrolment's.
            Assert.True(StuApplyDetail.Add(C, new M.StuApplyDetail { ID = Guid.NewGuid(), ApplyID = form.ID, Username = "ip02", Name = "Li", AddTime = DateTime.Now }));

            // Direct exchange: the key is the form id followed by .Pass, the result name.
            var done = Subscribe<M.StuForm>(M.StuForm.MessageTypeId, ExchangeTypeEnum.Direct, form.ID + ".Pass", (key, msg) => msg.ID == form.ID);
            new StuForm().OnAuditCompleted(form.ID, Guid.Empty, EnvironmentFixture.DemoCompany());
            Assert.True(done.Wait(10000));
            // ip02 is now a student of the program reached through form, enrolment and ProjID,
            // with the sex from the staff record.
            Assert.Equal("女", TrainingStudent.Search<M.TrainingStudent>(C, TrainingProgramId: program).Single().Sex);
        }

        /// <summary>
        /// A program named Welding 1 for year 2030, starting in three days, tied to the given
        /// period, plan entry and company range.
        /// </summary>
        private static M.TrainingProgram Program(Guid resolve, Guid planDetail, string range) => new M.TrainingProgram
        {
            TrainingProgramId = Guid.NewGuid(), TrainingProgramName = "Welding 1", ResolveDetailId = resolve, PlanDetailId = planDetail, LevelPlanId = Guid.NewGuid(), YearInfo = 2030, CompanyRange = range,
            BeginTime = DateTime.Today.AddDays(3), EndTime = DateTime.Today.AddDays(5), AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid()
        };

        /// <summary>A year-plan entry "Welding class" split into two periods (1 and 2) run by ip01 with class manager ip02 at IPC.</summary>
        private static (Guid plan, Guid first, Guid second) PlanWithTwoPeriods()
        {
            Guid plan = Guid.NewGuid(), resolve = Guid.NewGuid(), first = Guid.NewGuid(), second = Guid.NewGuid();
            var h = DBConnection.GetSqlHelper(C);
            // Builds a new parameter array for each statement, since a SqlParameter can belong to
            // only one command's collection at a time.
            SqlParameter[] P() => new[] { new SqlParameter("@p", plan), new SqlParameter("@r", resolve), new SqlParameter("@a", first), new SqlParameter("@b", second) };
            // The plan entry uses @p for its own, origin, plan and level ids, with CountTerm 2.
            h.ExecuteNonQuery("insert into tdTraMS_PlanDetail(PlanDetailId,PlanDetailOriginId,PlanId,YearInfo,LevelPlanId,ClassName,CountTrainee,CountTerm,CountClassHour,SumPublishState,RecitifyState,PlanLife,AddTime,DelSign,PlanType) values (@p,@p,@p,2030,@p,'Welding class',0,2,0,0,0,0,getdate(),0,0)", P());
            h.ExecuteNonQuery("insert into tdTraMS_YearResolve(PlanResolveId,PlanDetailId,AddTime,DelSign,PeriodNum) values (@r,@p,getdate(),0,2)", P());
            // Both periods use their own id as view and edit form ids.
            h.ExecuteNonQuery("insert into tdTraMS_YearResolveDetail(ResolveDetailId,PlanResolveId,AddTime,DelSign,PeriodNum,ApplyId,ClassManagerId,HostUnitId,TrainName,ViewFormId,EditFormId) values (@a,@r,getdate(),0,1,'ip01','ip02','IPC','Welding 1',@a,@a), (@b,@r,getdate(),0,2,'ip01','ip02','IPC','Welding 2',@b,@b)", P());
            return (plan, first, second);
        }

        [Fact]
        public void ProgramIsMaintainedAndListedUnderItsPlanPeriodsWithTheMissingOnesEmpty()
        {
            var (plan, first, second) = PlanWithTwoPeriods();
            var program = Program(first, plan, "IPC");
            Assert.True(TrainingProgram.Add(C, program));
            program.TrainingLocation = "Hall A";
            Assert.True(TrainingProgram.Update(C, program));
            Assert.Equal("Hall A", TrainingProgram.GetModel(C, program.TrainingProgramId).TrainingLocation);

            // Lists the plan's periods for applicant ip01: one row per period, whether or not it
            // has a program.
            var rows = TrainingProgram.TrainingProgramData(C, applyId: "ip01", planDetailIds: plan, delSign: 0).AsEnumerable().ToList();
            Assert.Equal(2, rows.Count);
            Assert.All(rows, r => Assert.Equal("Welding class", r["ClassName"]));
            // Period 2 has no program, so its TrainingProgramId comes back as Guid.Empty rather
            // than null.
            Assert.Equal(Guid.Empty, rows.Single(r => r.Field<Guid>("ResolveDetailId") == second).Field<Guid>("TrainingProgramId"));
            // Only the first period's program counts.
            Assert.Equal(1, TrainingProgram.GetProgramCount(C, plan));

            // Deleting by period removes the program, and the count falls to 0.
            Assert.True(TrainingProgram.DeleteProgramData(C, ResolveDetailId: first));
            Assert.Equal(0, TrainingProgram.GetProgramCount(C, plan));
        }

        [Fact]
        public void SignUpStateDependsOnCompanyRangeAndApplications()
        {
            var program = Program(Guid.NewGuid(), Guid.NewGuid(), "IPC,OTH");
            TrainingProgram.Add(C, program);
            Assert.Equal("2", TrainingProgram.TrainingCompanyRange(C, program.TrainingProgramId, "ZZZ", 0)); // not open to this company
            Assert.Equal("-1", TrainingProgram.TrainingCompanyRange(C, program.TrainingProgramId, "OTH", 0)); // open, nobody applied
            // An application with State 2 for the program; the same query for OTH then returns
            // "4".
            StuApply.Add(C, new M.StuApply { ID = Guid.NewGuid(), ProjID = program.TrainingProgramId, State = 2, AddTime = DateTime.Now });
            Assert.Equal("4", TrainingProgram.TrainingCompanyRange(C, program.TrainingProgramId, "OTH", 0)); // application passed
        }

        [Fact]
        public void StartedProgramIsMailedToItsStudentsWithALinkThatNamesNoUser()
        {
            // Added once; its e-mail address is how the mail is picked out below.
            if (NetTrmp.Common.BLL.People.GetModel("ipmail") == null) NetTrmp.Common.BLL.People.Add(new PeopleModel { Username = "ipmail", Name = "Mail", Email = "ipmail@test.local", Company = "IPC", RegTime = DateTime.Now });
            var program = Program(Guid.NewGuid(), Guid.NewGuid(), "IPC");
            TrainingProgram.Add(C, program);
            TrainingStudent.Add(C, Student(program.TrainingProgramId, "ipmail", 0));
            // The loopback server listens on the port from the e-mail settings, the same setting
            // the mail sending depends on.
            using (var server = new SmtpLoopbackServer(int.Parse(NetTrmpEnvironment.Setting.Connection.EmailUrlSetting.Setting["Smtp:Port"])))
            {
                new TrainingProgram().SendEmail(C, program);
                string data = server.Mails.Single(m => m.To.Contains("ipmail@test.local")).Data;
                // Decodes everything after the first "base64" marker, the +6 skipping its six
                // letters, and expects the link to end right after type=audit, so no user name
                // follows in the query.
                Assert.Contains("LoginNoPass.aspx?type=audit\"", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(data.Substring(data.IndexOf("base64") + 6))));
            }
        }

        [Fact]
        public void AuditedProgramIsPublishedUnderItsCustomerAndResult()
        {
            var program = Program(Guid.NewGuid(), Guid.NewGuid(), "IPC");
            // Stored as already passed, so the routing key ends in Pass.
            program.AuditState = (int)Audit.Model.Constants.StepResult.Pass;
            TrainingProgram.Add(C, program);

            // The topic key demo.Pass combines customer demo and result Pass.
            var done = Subscribe<M.TrainingProgram>(M.TrainingProgram.MessageTypeId, ExchangeTypeEnum.Topic, "demo.Pass", (key, msg) => msg.TrainingProgramId == program.TrainingProgramId);
            new TrainingProgram().OnAuditCompleted(program.TrainingProgramId, Guid.Empty, EnvironmentFixture.DemoCompany());
            Assert.True(done.Wait(10000));
        }

        [Fact]
        public void NoticeIsWrittenIntoTheWordTemplateWithItsQuotas()
        {
            var program = Program(Guid.NewGuid(), Guid.NewGuid(), "IPC");
            TrainingProgram.Add(C, program);
            // The location comes from the notice, the name Welding 1 from its program.
            var notice = new M.TrainingNotice { TrainingNoticeId = Guid.NewGuid(), TrainingProgramId = program.TrainingProgramId, TrainingLocation = "Hall B", NoticeTime = DateTime.Today, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            TrainingNotice.Add(C, notice);
            // The quota supplies the company name that the document lists.
            TrainingNoticeQuota.Add(C, new M.TrainingNoticeQuota { NoticeQuotaId = Guid.NewGuid(), TrainingNoticeId = notice.TrainingNoticeId, CompanyName = "Plant IP", QuotaNum = 4, AddTime = DateTime.Now });

            // ExportNotice returns a path below the application base directory without the .docx
            // extension.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ExportNoticeWordTemplate.ExportNotice(C, notice.TrainingNoticeId) + ".docx");
            string text = WordText(file);
            Assert.Contains("Welding 1", text);
            Assert.Contains("Hall B", text);
            Assert.Contains("Plant IP", text);
        }

        [Fact]
        public void OpeningReportIsWrittenIntoTheWordTemplateWithItsMonthPlanAndCourses()
        {
            var program = Program(Guid.NewGuid(), Guid.NewGuid(), "IPC");
            program.IsOnlineLocation = 1;
            program.TrainingLocation = "Online room";
            // The ExtendData XML supplies the course name Arc welding that the report reads.
            program.ExtendData = "<root><CourseName>Arc welding</CourseName><TrainTarger>Skill</TrainTarger><TrainObject>Welders</TrainObject></root>";
            TrainingProgram.Add(C, program);
            // The month-plan entry takes the program's PlanDetailId as its id, which is how the
            // report finds charger ip01 (Zhang), class manager ip02 (Li) and the phone.
            MonthDetail(program.PlanDetailId, Guid.NewGuid());
            TrainingCourseArrangement.Add(C, new M.TrainingCourseArrangement { TrainingCourseId = Guid.NewGuid(), TrainingProgramId = program.TrainingProgramId, CourseTitle = "Arc basics", TeacherType = 2, TeacherName = "Zhao", BeginTime = DateTime.Today, EndTime = DateTime.Today, AddTime = DateTime.Now });

            string text = WordText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ExportProgrameWordTemplate.ExportPrograme(C, program.TrainingProgramId) + ".docx"));
            // 555-0100 is the month plan's PlanChargerPhone, not the ChargerPhone 555-0101 in its
            // ExtendData.
            foreach (var value in new[] { "Welding 1", "Arc welding", "Online room", "Zhang", "Li", "555-0100", "Arc basics" })
                Assert.Contains(value, text);
        }

        /// <summary>The May 2030 month-plan entry "Welding class" (charger ip01, class manager ip02) under the year-plan entry yearDetail.</summary>
        private static void MonthDetail(Guid id, Guid yearDetail) => Assert.True(PlanMonth.Detail.Add(C, new NetTrmp.TrainPlan.Model.PlanMonth.Detail
        {
            PlanMonthDetailId = id, PlanMonthId = Guid.NewGuid(), PlanYearDetailId = yearDetail, LevelPlanId = Guid.NewGuid(), YearInfo = 2030, MonthInfo = 5, OrderNum = 1, ClassName = "Welding class", CountTerm = 2, CountClassHour = 16,
            MinCountTrainee = 10, MaxCountTrainee = 20, DateBegin = DateTime.Today, DateEnd = DateTime.Today, MajorType = "Weld", PlanChargerID = "ip01", PlanChargerTime = DateTime.Now, PlanChargerPhone = "555-0100", ImpAddDeadline = DateTime.Today,
            SrcID = id, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), PlanMonthDetailOriginId = id,
            ExtendData = "<root><ClassManagerId>ip02</ClassManagerId><ChargerPhone>555-0101</ChargerPhone><PlanTime>5月上旬</PlanTime><Three_Teams>A</Three_Teams></root>"
        }));

        /// <summary>
        /// CountClassHour 6 and Cost 120 are the implementation figures checked in the
        /// training-start export.
        /// </summary>
        private static NetTrmp.TrainPlan.Model.TrainImplement.TrainImplement Implementation(Guid program, int auditState) => new NetTrmp.TrainPlan.Model.TrainImplement.TrainImplement
        { ImpId = Guid.NewGuid(), TrainProgramId = program, CompanyId = "IPC", CountClassHour = 6, Cost = 120, AuditState = auditState, CreateTime = DateTime.Now };

        [Fact]
        public void OverviewExportShowsEachPeriodWithItsProgramAndImplementation()
        {
            var (plan, first, _) = PlanWithTwoPeriods();
            var program = Program(first, plan, "IPC");
            // AuditState 1, the hours, the content and the teaching form are what the first
            // period's row shows.
            program.AuditState = 1;
            program.CountClassHour = 8;
            program.Content = "Arc theory";
            program.ExtendData = "<root><TeachingForm>2</TeachingForm></root>";
            TrainingProgram.Add(C, program);
            var imp = Implementation(program.TrainingProgramId, 1);
            // Saves the implementation with one course taught by ip01 as an internal teacher (type
            // 0) and student ip02; the null arguments pass no other lists.
            Assert.True(TrainImplement.TrainImplement.AddTran(C, imp, new[] { new NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse { TrainCourseId = Guid.NewGuid(), TrainImpId = imp.ImpId, TeacherId = "ip01", TeacherName = "Zhang", TeacherType = 0, AddTime = DateTime.Now } }.ToList(),
                null, new[] { new NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent { TrainStudentId = Guid.NewGuid(), TrainImpId = imp.ImpId, StudentId = "ip02", AddTime = DateTime.Now } }.ToList(), null, null, null));

            string path = Path.Combine(env.Root, "overview.xlsx");
            // The table built by GetOverviewProgramData is handed to the export as ProgramTable.
            var table = TrainingProgram.GetOverviewProgramData(C, planDetailIds: plan, istrainingProgramId: true);
            Assert.True(new ExportDataNew { CustomerToken = C, ProgramTable = table, SaveFilePath = path }.BeginWorkSynchronization());
            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                // The header plus one row per period.
                Assert.Equal(2, sheet.LastRowNum);
                // Rows are ordered by column 12, the period number, so the check does not depend
                // on the export's row order.
                var rows = new[] { sheet.GetRow(1), sheet.GetRow(2) }.Select(r => Enumerable.Range(0, 19).Select(c => r.GetCell(c)?.ToString()).ToArray()).OrderBy(r => r[12]).ToList();
                int[] cols = { 2, 5, 6, 8, 9, 10, 11, 12, 15, 16, 17, 18 };
                // TeachingForm 2 shows as its display text, and each teacher name and id is
                // followed by a comma, even the last.
                Assert.Equal(new[] { "Welding class", "Welding 1", "Li【ip02】", "8", "现场教学", "Arc theory", "1", "1", "审核通过", "审核通过", "Zhang(内聘),", "ip01," }, cols.Select(c => rows[0][c]));
                // Period 2 has no program: its figures are empty or zero, its states unsubmitted
                // and its teacher columns hold --.
                Assert.Equal(new[] { "Welding class", "Welding 2", "Li【ip02】", "0", "", "", "0", "2", "未提交", "未提交", "--", "--" }, cols.Select(c => rows[1][c]));
            }
        }

        [Fact]
        public void OpeningReportListsTheMonthPlansProgramsWithTheirImplementation()
        {
            Guid month = Guid.NewGuid(), yearDetail = Guid.NewGuid();
            // The month entry, with class manager ip02 in its ExtendData.
            MonthDetail(month, yearDetail);
            var done = Program(Guid.NewGuid(), month, "IPC");
            var open = Program(Guid.NewGuid(), month, "IPC");
            TrainingProgram.Add(C, done);
            TrainingProgram.Add(C, open);
            var imp = Implementation(done.TrainingProgramId, 1);
            // Only the done program gets an implementation.
            Assert.True(TrainImplement.TrainImplement.Add(C, imp));

            // ip02, the class manager of the month entry, sees both programs.
            var rows = TrainingProgram.TrainingCourseOpeningReport(C, applyId: "ip02", planDetailIds: month, delSign: 0).AsEnumerable().ToList();
            Assert.Equal(2, rows.Count);
            // Each row carries the class name and the ChargerPhone, PlanTime and ClassManagerId
            // read from the month entry's ExtendData.
            Assert.All(rows, r => Assert.Equal(("Welding class", "555-0101", "5月上旬", "ip02"), (r["ClassName"], r["ChargerPhone"], r["PlanTime"], r["ClassManagerId"])));
            // ImpId comes back as a string: the implementation's id, or the text of Guid.Empty for
            // a program without one.
            Assert.Equal(imp.ImpId.ToString(), rows.Single(r => r.Field<Guid>("TrainingProgramId") == done.TrainingProgramId)["ImpId"]);
            Assert.Equal(Guid.Empty.ToString(), rows.Single(r => r.Field<Guid>("TrainingProgramId") == open.TrainingProgramId)["ImpId"]);
            // ip03 has no role in the month entry and gets no rows.
            Assert.Empty(TrainingProgram.TrainingCourseOpeningReport(C, applyId: "ip03", planDetailIds: month, delSign: 0).Rows);
        }

        [Fact]
        public void TrainingStartExportShowsTheMonthPlansProgramsWithNoticeAndImplementation()
        {
            // A level id of its own keeps programs of other tests out of the export.
            Guid month = Guid.NewGuid(), level = Guid.NewGuid();
            MonthDetail(month, Guid.NewGuid());
            // Every program made here gets the same level, PlanCompany IPC, 16 hours, cost 300 and
            // AuditState 1.
            M.TrainingProgram Add(string name)
            {
                var p = Program(Guid.NewGuid(), month, "IPC");
                p.TrainingProgramName = name;
                p.LevelPlanId = level;
                p.PlanCompany = "IPC";
                p.CountClassHour = 16;
                p.Cost = 300;
                p.AuditState = 1;
                TrainingProgram.Add(C, p);
                return p;
            }
            var done = Add("Welding A");
            Add("Welding B");
            // Only Welding A gets an approved notice.
            TrainingNotice.Add(C, new M.TrainingNotice { TrainingNoticeId = Guid.NewGuid(), TrainingProgramId = done.TrainingProgramId, AuditState = 1, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() });
            // Welding A also gets an implementation with AuditState 4.
            Assert.True(TrainImplement.TrainImplement.Add(C, Implementation(done.TrainingProgramId, 4)));

            string path = Path.Combine(env.Root, "start.xlsx");
            // Both programs are exported although only one has a notice and an implementation, so
            // the state filters set to 10 exclude neither; yearInfo 2030 matches Program's
            // YearInfo.
            var export = new ExportTrainingStart { customerToken = C, companyId = "IPC", yearInfo = 2030, levelPlanId = level, planTypes = 10, endStatus = 10, planState = 10, shiftNoticeState = 10, closingShiftState = 10,
                pageInfo = new NetTrmp.Common.Model.PageInfo { SortField1 = "TrainName", PageSize = 20 }, SaveFilePath = path };
            Assert.True(export.BeginWorkSynchronization());
            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                // Reads the first 18 cells of a row as strings, null for missing cells.
                string[] Row(int r) => Enumerable.Range(0, 18).Select(c => sheet.GetRow(r).GetCell(c)?.ToString()).ToArray();
                Assert.Equal(2, sheet.LastRowNum);
                // Columns 1 to 7: class name, month 5, program name, class manager id and name,
                // charger id and name.
                Assert.Equal(new[] { "Welding class", "5", "Welding A", "ip02", "Li", "ip01", "Zhang" }, Row(1).Skip(1).Take(7));
                // Columns 10 to 13: the program's hours and cost, then the implementation's 6 and
                // 120.
                Assert.Equal(new[] { "16", "300", "6", "120" }, Row(1).Skip(10).Take(4));
                // Columns 15 to 17 give program, notice and implementation states; the
                // implementation's AuditState 4 shows as its own text.
                Assert.Equal(new[] { "通过", "通过", "审核中" }, Row(1).Skip(15));
                // Welding B has no implementation, so its figures are 0, and its notice and
                // implementation states show the unsubmitted text.
                Assert.Equal(new[] { "Welding B", "0", "0", "通过", "未提交", "未提交" }, new[] { Row(2)[3], Row(2)[12], Row(2)[13], Row(2)[15], Row(2)[16], Row(2)[17] });
            }
        }
    }
}
