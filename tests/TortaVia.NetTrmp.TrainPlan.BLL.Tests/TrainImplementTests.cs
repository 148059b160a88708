/*
 * Integration tests for training implementations (classes) and their child records. They cover
 * transactional save and delete, totals recalculated by a RabbitMQ consumer, points for teachers
 * and students, and all-or-nothing Excel imports of courses and students. They also cover
 * NPOI-built sign-in and student exports, publishing an audited class to the 4.0 platform queue,
 * and CRUD for assessments, evaluators and student hours. Workbooks are written under the
 * fixture's Root, and each test makes its own IDs through the helpers, so tests in the shared
 * collection don't read each other's classes.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.Ex;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.Export;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.Import;
using TortaVia.MessageQueue;
using TortaVia.MessageQueue.RabbitMessageQueue;
using TortaVia.NetTrmp40.BLL.MessageQueue;
using Xunit;
using Imp = TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.TrainImplement;
using M = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class TrainImplementTests
    {
        private const string C = EnvironmentFixture.Customer;
        /// <summary>
        /// Supplies Root, the folder where the Book helper writes workbooks and where exports are
        /// saved.
        /// </summary>
        private readonly EnvironmentFixture env;

        public TrainImplementTests(EnvironmentFixture env)
        {
            this.env = env;
            // Person "ti01" (name 学员甲) is created once and then reused as student, teacher and
            // applicant. Several assertions expect this name to be looked up from the person
            // record.
            if (NetTrmp.Common.BLL.People.GetModel("ti01") == null)
                NetTrmp.Common.BLL.People.Add(new TortaVia.NetTrmp.Common.Model.People { Username = "ti01", Name = "学员甲", Company = "TI", RegTime = DateTime.Now });
        }

        /// <summary>
        /// Builds an unsaved class with fresh IDs, so each test's rows are its own. The class runs
        /// from today to two days later, and hours becomes CountClassHour, which the student import
        /// treats as the upper limit.
        /// </summary>
        private static M.TrainImplement Implementation(decimal hours) => new M.TrainImplement
        { ImpId = Guid.NewGuid(), TrainProgramId = Guid.NewGuid(), PlanDetailId = Guid.NewGuid(), CompanyId = "TI", CountClassHour = hours, AuditState = 1, CreateTime = DateTime.Now, BeginTime = DateTime.Today, EndTime = DateTime.Today.AddDays(2) };

        /// <summary>The change consumer is registered once: two would handle one class's messages at the same time.</summary>
        private static readonly Lazy<bool> consumer = new Lazy<bool>(() => { new OnClassHourOrCostChange().OnApplicationInit(); return true; });

        /// <summary>
        /// Unsaved exam for a class; its name 安全考试 is the one the student import sheets refer to.
        /// </summary>
        private static M.TrainImpExam Exam(Guid imp) => new M.TrainImpExam { TrainExamId = Guid.NewGuid(), TrainImpId = imp, ExamName = "安全考试", ExamType = "1", AddTime = DateTime.Now };

        [Fact]
        public void ImplementationIsSavedWithItsRecordsAndDeletedWithThem()
        {
            var imp = Implementation(8);
            var exam = Exam(imp.ImpId);
            var student = new M.TrainImpStudent { TrainStudentId = Guid.NewGuid(), TrainImpId = imp.ImpId, StudentId = "ti01", StudentName = "学员甲", AddTime = DateTime.Now };
            // AddTran takes, in order: the class, courses (none here), exams, students, costs,
            // evaluations and scores. The score ties the exam and the student together through
            // their IDs.
            Assert.True(Imp.AddTran(C, imp, null, new[] { exam }.ToList(), new[] { student }.ToList(),
                new[] { new M.TrainingImpCost { TrainingCostId = Guid.NewGuid(), TrainImpId = imp.ImpId, Cost = 300, AddTime = DateTime.Now } }.ToList(),
                new[] { new M.TrainingImpEvaluate { TrainEvaluateId = Guid.NewGuid(), TrainImpId = imp.ImpId, AddTime = DateTime.Now } }.ToList(),
                new[] { new M.TrainImpExamScore { TrainExamScoreId = Guid.NewGuid(), TrainExamId = exam.TrainExamId, TrainStudentId = student.TrainStudentId, TrainImpId = imp.ImpId, ExamScore = 91, AddTime = DateTime.Now, UpdateTime = DateTime.Now } }.ToList()));

            Assert.Equal(8m, Imp.GetModel(C, imp.ImpId).CountClassHour);
            Assert.Equal(91m, TrainImpExamScore.GetExamScoreModel(C, exam.TrainExamId, student.TrainStudentId, DelSign: 0).ExamScore);
            Assert.Equal(300m, TrainingImpCost.Search<M.TrainingImpCost>(C, TrainImpId: imp.ImpId).Single().Cost);

            // DeleteTran removes the class together with its children; the searches below run
            // without a DelSign filter and still find no students or evaluations.
            Assert.True(Imp.DeleteTran(C, imp.ImpId));
            Assert.Null(Imp.GetModel(C, imp.ImpId));
            Assert.Empty(TrainImpStudent.Search<M.TrainImpStudent>(C, TrainImpId: imp.ImpId));
            Assert.Empty(TrainingImpEvaluate.Search<M.TrainingImpEvaluate>(C, TrainImpId: imp.ImpId));
        }

        /// <summary>A course or cost change goes over RabbitMQ (routing key 602600) and resets the class's hours and cost.</summary>
        [Fact]
        public void CourseAndCostChangesRecalculateTheImplementation()
        {
            // Registers the change consumer before any course or cost is written, so the messages
            // those writes cause have a handler.
            Assert.True(consumer.Value);
            var imp = Implementation(0);
            Assert.True(Imp.Add(C, imp));
            Assert.True(TrainImpCourse.Add(C, new M.TrainImpCourse { TrainCourseId = Guid.NewGuid(), TrainImpId = imp.ImpId, CourseName = "电气安全", CountClassHour = 4, Cost = 50, Year = 2030, AddTime = DateTime.Now }));
            Assert.True(TrainingImpCost.Add(C, new M.TrainingImpCost { TrainingCostId = Guid.NewGuid(), TrainImpId = imp.ImpId, Cost = 100, Year = 2030, AddTime = DateTime.Now }));

            M.TrainImplement saved = null;
            // Recalculation is asynchronous, so this polls up to 100 times at 100 ms, about 10 s.
            // The expected cost is 4 hours × 50 per hour + 100 from the cost record = 300, and the
            // hours come from the single course: 4.
            for (int i = 0; i < 100 && (saved = Imp.GetModel(C, imp.ImpId)).Cost != 300m; i++) Thread.Sleep(100);
            Assert.Equal((300m, 4m), (saved.Cost, saved.CountClassHour));
        }

        [Fact]
        public void DeletingACourseRecalculatesTheImplementation()
        {
            Assert.True(consumer.Value);
            var imp = Implementation(0);
            Assert.True(Imp.Add(C, imp));
            var course = new M.TrainImpCourse { TrainCourseId = Guid.NewGuid(), TrainImpId = imp.ImpId, CourseName = "电气安全", CountClassHour = 4, Cost = 50, Year = 2030, AddTime = DateTime.Now };
            Assert.True(TrainImpCourse.Add(C, course));
            // Waits for the course's add to be reflected before deleting it, so the final zero can
            // only come from the delete's recalculation.
            for (int i = 0; i < 100 && Imp.GetModel(C, imp.ImpId).CountClassHour != 4m; i++) Thread.Sleep(100);
            Assert.True(TrainImpCourse.Delete(C, course.TrainCourseId));

            M.TrainImplement saved = null;
            for (int i = 0; i < 100 && (saved = Imp.GetModel(C, imp.ImpId)).CountClassHour != 0m; i++) Thread.Sleep(100);
            // With no course and no cost record left, both totals return to 0.
            Assert.Equal((0m, 0m), (saved.Cost, saved.CountClassHour));
        }

        /// <summary>Teachers earn 1 point (2 outside working hours), students of an on-the-job class 1 point from 4 hours on.</summary>
        [Fact]
        public void TeachersAndStudentsWithEnoughHoursEarnPoints()
        {
            var imp = Implementation(8);
            // The program's ExtendData marks the class as on-the-job (在岗), which is what lets
            // students earn points.
            Assert.True(ImplementProcess.TrainingProgram.Add(C, new Model.ImplementProcess.TrainingProgram { TrainingProgramId = imp.TrainProgramId, TrainingProgramName = "积分班", AddTime = DateTime.Now, ExtendData = "<root><CourseName>在岗</CourseName></root>" }));
            M.TrainImpStudent Student(string id, decimal hours) => new M.TrainImpStudent { TrainStudentId = Guid.NewGuid(), TrainImpId = imp.ImpId, StudentId = id, StudentName = id, CompanyId = "TI", CountClassHour = hours, AddTime = DateTime.Now };
            // WorkType 1 is the case the expected teacher score of 2 relies on, the
            // outside-working-hours rate. Of the two students, only tis1 reaches the 4-hour
            // threshold.
            Assert.True(Imp.AddTran(C, imp, new[] { new M.TrainImpCourse { TrainCourseId = Guid.NewGuid(), TrainImpId = imp.ImpId, TeacherId = "ti01", TeacherName = "学员甲", WorkType = 1, AddTime = DateTime.Now } }.ToList(),
                null, new[] { Student("tis1", 4), Student("tis2", 3) }.ToList(), null, null, null));

            Assert.True(TrainIntegral_DRANODEX.SvaeIntegral(C, imp.ImpId, imp.TrainProgramId));

            // Filters on the "ti" prefix to keep only this test's people, ordered so ti01
            // (teacher, category 11, 2 points) comes before tis1 (student, category 12, 1 point).
            // tis2, with 3 hours, must not appear.
            var points = Integral.Integral.SearchNew<Model.Integral.IntegralPeople>(C, Year: DateTime.Now.Year).Where(p => p.UserName.StartsWith("ti")).OrderBy(p => p.UserName).ToList();
            Assert.Equal(new[] { ("ti01", 11, 2m), ("tis1", 12, 1m) }, points.Select(p => (p.UserName, p.SecondCategoryId, p.Score)));
        }

        [Fact]
        public void StudentAtTheYearlyCapEarnsNoMorePoints()
        {
            var imp = Implementation(8);
            Assert.True(ImplementProcess.TrainingProgram.Add(C, new Model.ImplementProcess.TrainingProgram { TrainingProgramId = imp.TrainProgramId, TrainingProgramName = "积分班", AddTime = DateTime.Now, ExtendData = "<root><CourseName>在岗</CourseName></root>" }));
            Assert.True(Imp.AddTran(C, imp, null, null, new[] { new M.TrainImpStudent { TrainStudentId = Guid.NewGuid(), TrainImpId = imp.ImpId, StudentId = "capst", StudentName = "capst", CompanyId = "TI", CountClassHour = 4, AddTime = DateTime.Now } }.ToList(), null, null, null));
            // Gives the student 30 points in category 12 for this year; the test treats that total
            // as already at the yearly cap.
            Assert.True(Integral.Integral.Add(C, new Model.Integral.IntegralPeople { ID = Guid.NewGuid(), UserName = "capst", CompanyId = "TI", FirstCategoryId = 100, SecondCategoryId = 12, Score = 30, ScoreYear = DateTime.Now.Year, ScoreMonth = 1, State = 0 }));

            TrainIntegral_DRANODEX.SvaeIntegral(C, imp.ImpId, imp.TrainProgramId);

            // The sum stays at 30, so the qualifying 4-hour student gets nothing further.
            Assert.Equal(30m, Integral.Integral.SearchNew<Model.Integral.IntegralPeople>(C, UserName: "capst", Year: DateTime.Now.Year).Sum(p => p.Score));
        }

        [Fact]
        public void CoursesAreImportedOnlyWhenEveryRowIsValid()
        {
            var imp = Implementation(8);
            Assert.True(Imp.Add(C, imp));
            // Registers ti01 as an inner teacher for the current year so the import can resolve
            // the teacher column; the saved course is expected to have TeacherType 0.
            Assert.True(Teacher.Inner.Add(C, new Model.Teacher.Inner { InTeacherId = Guid.NewGuid(), Username = "ti01", Company = "TI", YearInfo = DateTime.Now.Year, AddTime = DateTime.Now }));
            // Column headers in the order the course importer reads them.
            string[] head = { "课程名称", "授课教师（工号/身份证号）", "课酬（每课时）", "授课课时", "课酬来源", "开始时间", "结束时间", "授课类型", "备注" };
            string[] good = { "电气安全", "ti01", "50", "2", "培训费", "2030-05-01", "2030-05-02", "工作内", "" };
            Course Import(string name, params string[][] rows) => new Course { CustomerToken = C, ImpId = imp.ImpId, UserName = "admin", PeopleRange = "TI", OpenFilePath = Book(name, new[] { head }.Concat(rows).ToArray()) };

            // The second data row has a start date after its end date and a fee source other than
            // the two allowed. Both errors are reported for sheet row 3, counting the header as
            // row 1.
            var bad = Import("courses-bad.xlsx", good, new[] { "焊接", "ti01", "40", "1", "奖金", "2030-05-03", "2030-05-01", "工作内", "" });
            Assert.False(bad.BeginWorkSynchronization());
            Assert.Equal(new[] { "第3行【开始时间】开始日期不能大于结束日期！！", "第3行【课酬来源】列只能为(培训费/工资)！" }, bad.Errors.Select(e => e.ShowMessage));
            // One invalid row rejects the whole file: the valid row is not saved either.
            Assert.Empty(TrainImpCourse.Search<M.TrainImpCourse>(C, TrainImpId: imp.ImpId));

            Assert.True(Import("courses.xlsx", good).BeginWorkSynchronization());
            var course = TrainImpCourse.Search<M.TrainImpCourse>(C, TrainImpId: imp.ImpId).Single();
            // Teacher name comes from person ti01. The per-hour fee 50 over 2 taught hours gives
            // 100.
            Assert.Equal(("学员甲", (int?)0, 100m), (course.TeacherName, course.TeacherType, course.CountClassHour * course.Cost));
        }

        [Fact]
        public void SignInSheetFillsTheTemplateWithTheClassAndItsStudents()
        {
            // Template rows: row 0 is empty, rows 1–2 hold class, headcount, teacher and hours
            // placeholders, and row 3 holds ten date and time placeholders for begin and end.
            string template = Book("signin-template.xlsx", new[] { new string[0], new[] { "班级：{0}", "", "", "", "人数：{0}" }, new[] { "", "教师：{0}", "", "", "学时：{0}" }, new[] { "{0}/{1}/{2} {3}:{4}-{5}/{6}/{7} {8}:{9}" } });
            var students = new[] { new M.TrainImpStudent { StudentId = "ti01", StudentName = "学员甲", CompanyId = "TI" } }.ToList();
            string path = Path.Combine(env.Root, "signin.xlsx");
            // The constructor takes the end time before the begin time: 2030-05-02 17:00 is passed
            // first, yet the sheet shows 5/1 8:30 first.
            var export = new AQExportStudent("安全班", C, "李老师", 8, new DateTime(2030, 5, 2, 17, 0, 0), new DateTime(2030, 5, 1, 8, 30, 0), Guid.NewGuid(), students) { TempleteFilePath = template, SaveFilePath = path };
            Assert.True(export.BeginWorkSynchronization(), string.Join(";", export.Errors.Select(e => e.ShowMessage)));
            using (var stream = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
                string Cell(int r, int c) => sheet.GetRow(r).GetCell(c).ToString();
                // Minutes are written without padding, so 17:00 appears as "17:0".
                Assert.Equal(new[] { "班级：安全班", "人数：1", "教师：李老师", "学时：8", "2030/5/1 8:30-2030/5/2 17:0" }, new[] { Cell(1, 0), Cell(1, 4), Cell(2, 1), Cell(2, 4), Cell(3, 0) });
                // Student rows start at sheet row 5 with a running number, the employee ID and the
                // name.
                Assert.Equal(new[] { "1", "ti01", "学员甲" }, new[] { Cell(5, 0), Cell(5, 1), Cell(5, 2) });
            }
        }

        /// <summary>
        /// Writes each string array as one row of a new single-sheet workbook under Root and
        /// returns the file path. An empty array gives an empty row, and rows may differ in length.
        /// </summary>
        private string Book(string name, string[][] all)
        {
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet();
            for (int i = 0; i < all.Length; i++) { var r = sheet.CreateRow(i); for (int j = 0; j < all[i].Length; j++) r.CreateCell(j).SetCellValue(all[i][j]); }
            string path = Path.Combine(env.Root, name);
            using (var stream = File.Create(path)) book.Write(stream);
            return path;
        }

        /// <summary>
        /// Prepends the student-import header: employee ID, name, hours, exam code, exam name, exam
        /// result, exam score.
        /// </summary>
        private string Sheet(string name, params string[][] rows) => Book(name, new[] { new[] { "员工号", "姓名", "学时", "考试编码", "考试名称", "考试结果", "考试成绩" } }.Concat(rows).ToArray());

        [Fact]
        public void StudentsAndScoresAreImportedWholeOrNotAtAllAndExported()
        {
            var imp = Implementation(8);
            Assert.True(Imp.Add(C, imp));
            Assert.True(TrainImpExam.Add(C, Exam(imp.ImpId)));
            // A valid row: ti01 with 6 hours, within the class's 8, and a score of 90 for the exam
            // named 安全考试. The exam code is blank.
            string[] good = { "ti01", "学员甲", "6", "", "安全考试", "合格", "90" };

            // The added row names an unknown person and claims 9 hours, over the class's 8, so
            // both errors point at row 3.
            var bad = new StudentImport { CustomerToken = C, ImpId = imp.ImpId, CurUsername = "admin", OpenFilePath = Sheet("students-bad.xlsx", good, new[] { "ghost", "无此人", "9", "", "安全考试", "合格", "80" }) };
            Assert.False(bad.BeginWorkSynchronization());
            Assert.Contains(bad.Errors, e => e.ShowMessage == "第3行【ghost】的人员信息不存在！");
            Assert.Contains(bad.Errors, e => e.ShowMessage.StartsWith("第3行【学时】不能超过最大学时"));
            // The valid first row is not saved either, because the import is all-or-nothing.
            Assert.Empty(TrainImpStudent.Search<M.TrainImpStudent>(C, TrainImpId: imp.ImpId));

            var import = new StudentImport { CustomerToken = C, ImpId = imp.ImpId, CurUsername = "admin", OpenFilePath = Sheet("students.xlsx", good) };
            Assert.True(import.BeginWorkSynchronization(), string.Join(";", import.Errors.Select(e => e.ShowMessage)));
            Assert.Equal(6m, TrainImpStudent.Search<M.TrainImpStudent>(C, TrainImpId: imp.ImpId, DelSign: 0).Single().CountClassHour);

            string path = Path.Combine(env.Root, "students-out.xlsx");
            Assert.True(new ExportStudent { CustomerToken = C, ImpId = imp.ImpId, SaveFilePath = path }.BeginWorkSynchronization());
            using (var stream = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
                string[] Row(int i) => sheet.GetRow(i).Cells.Select(c => c.ToString()).ToArray();
                // The exported header has one column per exam, named with an [考试] prefix after the
                // fixed columns.
                Assert.Equal(new[] { "序号", "员工号", "学员名称", "部门编码", "部门名称", "学时", "[考试]安全考试" }, Row(0).Take(7));
                Assert.Equal(new[] { "1", "ti01", "学员甲", "TI" }, Row(1).Take(4));
                // The score cell may carry decimals, so only the part before the point is
                // compared.
                Assert.Equal("90", Row(1)[6].Split('.')[0]);
                // Only one student was imported, so there is no second data row.
                Assert.Null(sheet.GetRow(2));
            }
        }

        [Fact]
        public void StudentsImportedWithoutAnExamGetNoScore()
        {
            var imp = Implementation(8);
            Assert.True(Imp.Add(C, imp));
            // Runs the same exam-less import twice; the student must still appear once, and no
            // score row may be created.
            for (int run = 0; run < 2; run++)
            {
                var import = new StudentImport { CustomerToken = C, ImpId = imp.ImpId, CurUsername = "admin", OpenFilePath = Sheet("students-noexam.xlsx", new[] { "ti01", "学员甲", "6", "", "", "", "" }) };
                Assert.True(import.BeginWorkSynchronization(), string.Join(";", import.Errors.Select(e => e.ShowMessage)));
            }
            Assert.Single(TrainImpStudent.Search<M.TrainImpStudent>(C, TrainImpId: imp.ImpId, DelSign: 0));
            Assert.Empty(TrainImpExamScore.Search<M.TrainImpExamScore>(C, TrainImpId: imp.ImpId));
        }

        /// <summary>A finished audit sends the class, its students and inner (TeacherType 0) teachers to the 4.0 platform's queue.</summary>
        [Fact]
        public void AuditedImplementationIsPublishedToThePlatformQueue()
        {
            // Company ID built from the demo company with a ":TIM" suffix. Its LinkId 321 is
            // expected back as ProjectCompany.
            string company = EnvironmentFixture.DemoCompany() + ":TIM";
            if (NetTrmp.Common.BLL.Company.GetModel(company) == null)
                NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = company, Name = "实施公司", Parent = "0", State = 1, LinkId = "321" });
            var imp = Implementation(8);
            imp.CompanyId = company;
            imp.ResolveDetailId = Guid.NewGuid();
            // Resolve detail whose ApplyId is ti01; the expected organizer name is ti01's name.
            Assert.True(YearResolve.YearResolveDetail.Add(C, new Model.YearResolve.YearResolveDetail { ResolveDetailId = imp.ResolveDetailId, PlanResolveId = Guid.NewGuid(), ApplyId = "ti01", AddTime = DateTime.Now, DelSign = 0, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() }));
            // The program's BeginTime 2030-05-01 is expected back as HoursAddTime.
            Assert.True(ImplementProcess.TrainingProgram.Add(C, new Model.ImplementProcess.TrainingProgram { TrainingProgramId = imp.TrainProgramId, TrainingProgramName = "安全班", BeginTime = new DateTime(2030, 5, 1), AddTime = DateTime.Now }));
            // The inner teacher tit1 (TeacherType 0, 2 hours) is expected in the message's
            // Students list alongside student ti01 with 6 hours.
            Assert.True(Imp.AddTran(C, imp, new[] { new M.TrainImpCourse { TrainCourseId = Guid.NewGuid(), TrainImpId = imp.ImpId, TeacherId = "tit1", TeacherType = 0, CountClassHour = 2, AddTime = DateTime.Now } }.ToList(),
                null, new[] { new M.TrainImpStudent { TrainStudentId = Guid.NewGuid(), TrainImpId = imp.ImpId, StudentId = "ti01", CountClassHour = 6, AddTime = DateTime.Now } }.ToList(), null, null, null));

            DataHoldler<SyncMessage> got = null;
            var done = new ManualResetEventSlim();
            // A temporary consumer with a unique queue ID, bound with "*" on a topic exchange. It
            // keeps only the message whose ProjectId is this class, since other messages may pass
            // through.
            new RabbitMessageQueue(NetTrmpEnvironment.Setting.Connection.NetTrmp40.MessageQueue, ex => { }).SetCustomer(new CustomerSetting<DataHoldler<SyncMessage>>
            {
                CustomerQueueId = "test-implement-" + Guid.NewGuid().ToString("N"), TempCustomer = true, RouteKey = "*", ExchangeType = ExchangeTypeEnum.Topic,
                MessageTypeId = "TortaVia.NetTrmp.DataCenter.Model.Archives.SyncMessage",
                Action = (key, msg) => { if (msg.Data.ProjectId == imp.ImpId) { got = msg; done.Set(); } return true; }
            });
            // The publisher is registered before the audit completes, so the audit event reaches
            // it.
            new SendImplementMessage40().OnApplicationInit();
            new Imp().OnAuditCompleted(imp.ImpId, Guid.Empty, company);

            // Waits at most 10 s for the message to arrive.
            Assert.True(done.Wait(10000));
            Assert.Equal(("安全班", "PlanGS", (int?)321, "学员甲", new DateTime(2030, 5, 1)), (got.Data.ProjectName, got.Data.ProjectType, got.Data.ProjectCompany, got.Data.OrganizerName, got.Data.HoursAddTime));
            Assert.Equal(new[] { ("ti01", (decimal?)6m), ("tit1", 2m) }, got.Data.Students.Select(x => (x.Username, x.Hours)));
        }

        [Fact]
        public void AssessmentOfAnImplementationIsSavedAndRevised()
        {
            var imp = Implementation(8);
            // Builds an unsaved assessment for the class with the given summary; the suggestion is
            // fixed to 更多实操.
            M.TrainImpAssess Assess(string summary) => new M.TrainImpAssess { AssessId = Guid.NewGuid(), ImpId = imp.ImpId, Summary = summary, Suggest = "更多实操", Creator = "admin", CreateTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root/>" };
            var first = Assess("良好");
            Assert.True(TrainImpAssess.Add(C, first));
            Assert.True(TrainImpAssess.Add(C, Assess("一般")));
            first.ExistProblem = "场地小";
            first.UpdateUser = "admin";
            first.UpdateTime = DateTime.Now;
            Assert.True(TrainImpAssess.Update(C, first));

            Assert.Equal(new[] { "一般", "良好" }, TrainImpAssess.Search<M.TrainImpAssess>(C, ImpId: imp.ImpId).Select(a => a.Summary).OrderBy(x => x));
            // GetModel can be scoped by class ID; a random class ID gives null, as the next line
            // checks.
            Assert.Equal(("场地小", "更多实操"), (TrainImpAssess.GetModel(C, first.AssessId, imp.ImpId).ExistProblem, TrainImpAssess.GetModel(C, first.AssessId).Suggest));
            Assert.Null(TrainImpAssess.GetModel(C, first.AssessId, Guid.NewGuid()));
            Assert.True(TrainImpAssess.Delete(C, first.AssessId));
            // Deleting one assessment leaves the other one in place.
            Assert.Single(TrainImpAssess.Search<M.TrainImpAssess>(C, ImpId: imp.ImpId));
        }

        [Fact]
        public void EvaluatorsOfAnImplementationAreKeptAndClearedTogether()
        {
            // Evaluators are saved against a class ID that has no class row.
            Guid imp = Guid.NewGuid();
            M.TrainImpEvaluator Evaluator(string id) => new M.TrainImpEvaluator { TrainEvaluatorId = Guid.NewGuid(), TrainImpId = imp, StudentId = id, StudentName = "评估人" + id, CompanyId = "TI", Sex = "男", Creator = "admin", AddTime = DateTime.Now };
            var first = Evaluator("ev1");
            Assert.True(TrainImpEvaluator.Add(C, first));
            Assert.True(TrainImpEvaluator.Add(C, Evaluator("ev2")));
            first.Job = "班长";
            Assert.True(TrainImpEvaluator.Update(C, first));

            // Exists matches both the evaluator ID and the class ID, so a different class ID
            // returns false.
            Assert.True(TrainImpEvaluator.Exists(C, first.TrainEvaluatorId, imp));
            Assert.False(TrainImpEvaluator.Exists(C, first.TrainEvaluatorId, Guid.NewGuid()));
            Assert.Equal("班长", TrainImpEvaluator.GetModel(C, first.TrainEvaluatorId).Job);
            Assert.Equal(new[] { "ev1", "ev2" }, TrainImpEvaluator.Search<M.TrainImpEvaluator>(C, TrainImpId: imp, DelSign: 0).Select(e => e.StudentId).OrderBy(x => x));
            // DeleteAll removes every evaluator of the class in one call.
            Assert.True(TrainImpEvaluator.DeleteAll(C, imp));
            Assert.Empty(TrainImpEvaluator.Search<M.TrainImpEvaluator>(C, TrainImpId: imp));
        }

        [Fact]
        public void HourUpdateGivesEveryCurrentStudentTheClassHours()
        {
            var imp = Implementation(8);
            // Students with DelSign 1 count as removed and are not current.
            M.TrainImpStudent Student(string id, int delSign) => new M.TrainImpStudent { TrainStudentId = Guid.NewGuid(), TrainImpId = imp.ImpId, StudentId = id, CountClassHour = 2, DelSign = delSign, AddTime = DateTime.Now };
            Assert.True(TrainImpStudent.Add(C, Student("hu1", 0)));
            Assert.True(TrainImpStudent.Add(C, Student("hu2", 0)));
            Assert.True(TrainImpStudent.Add(C, Student("hu3", 1)));
            // Sets the hours of every current student of the class to 7.5.
            Assert.True(TrainImpStudent.HourUpdate(C, imp.ImpId, 7.5m));
            // hu3 (DelSign 1) keeps its 2 hours, and the current students get 7.5.
            Assert.Equal(new[] { ("hu1", (decimal?)7.5m), ("hu2", 7.5m), ("hu3", 2m) }, TrainImpStudent.Search<M.TrainImpStudent>(C, TrainImpId: imp.ImpId).Select(x => (x.StudentId, x.CountClassHour)).OrderBy(x => x.StudentId));
        }
    }
}
