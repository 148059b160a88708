/*
 * Integration tests for the training-plan business layer, run against the database that the shared
 * environment customer token selects. They cover implementations, terms, exams, scores, Excel
 * imports and exports, and the Word and Excel cost forms. Helpers build the data each test needs:
 * Implementation adds an implementation with two terms and its students, Exam adds an exam to a
 * term, Sheet writes string rows to a temporary xlsx file for the import classes, and Sql runs raw
 * parameterised inserts for tables with no business-layer add. Word reads a generated document
 * back as text. The static constructor registers the people im01 and im02 once, before any test
 * runs; the imports and the score template depend on those staff records.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.XWPF.UserModel;
using TortaVia.NetTrmp.TrainPlan.BLL.Implement;
using TortaVia.NetTrmp.TrainPlan.SQLServerDAL;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.Implement;
using Imp = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// xUnit runs test classes in the same named collection one at a time, not in parallel, and
    /// shares that collection's fixture among them.
    /// </summary>
    [Collection("environment")]
    public class ImplementTests
    {
        /// <summary>
        /// Customer token passed to every business and data call; DBConnection.GetSqlHelper uses it
        /// to pick the connection.
        /// </summary>
        private const string C = EnvironmentFixture.Customer;

        /// <summary>
        /// Runs once, before the class is first used. It gives im01 and im02 the names Nim01 and
        /// Nim02, which the import sheets and the template test expect. The username imgone is not
        /// added, so the repeated-rows score test has a student with no staff record.
        /// </summary>
        static ImplementTests()
        {
            foreach (var u in new[] { "im01", "im02" })
                NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = u, Name = "N" + u, Company = "TCS", Job = "Operator", RegTime = DateTime.Now });
        }

        private static void Sql(string sql, params object[] values) =>
            DBConnection.GetSqlHelper(C).ExecuteNonQuery(sql, values.Select((v, i) => new SqlParameter("@p" + i, v)).ToArray());

        /// <summary>An implementation with its terms (10 class hours each) and one student per username in term 1.</summary>
        private static (M.Info info, M.Period period) Implementation(int audit, params string[] students)
        {
            // The audit value is passed through as given: the tests use 0 for an open
            // implementation and 1 for an audited one. PMID is a new Guid, and it is the key that
            // DeleteTran and GetModelByPID look up.
            var info = new M.Info { ImpId = Guid.NewGuid(), PMID = Guid.NewGuid(), SatifyTableId = Guid.NewGuid(), AuditState = audit, CreateTime = DateTime.Now };
            Assert.True(Info.Add(C, info));
            // Two terms, numbered 1 and 2, with 10 class hours each. That gives GetTotalClassHour
            // a result of 20, and it is the limit that ScoreImport checks attendance against, so a
            // row with 12 hours is rejected.
            var periods = Enumerable.Range(1, 2).Select(n => new M.Period { PeriodId = Guid.NewGuid(), ImpId = info.ImpId, PeriodNum = n, CountClassHour = 10, CreateTime = DateTime.Now }).ToList();
            Assert.True(Period.SaveList(C, info.ImpId, periods));
            // Every student goes into the first term, one row per username, and repeated usernames
            // are not filtered.
            foreach (var u in students)
                Assert.True(Student.Add(C, new M.Student { StudentId = Guid.NewGuid(), ImpId = info.ImpId, PeriodId = periods[0].PeriodId, Username = u, Creator = u, CreateTime = DateTime.Now }));
            // Only the first term is returned, because it is the one that holds the students.
            return (info, periods[0]);
        }

        private static M.Exam Exam(M.Period p, string name)
        {
            // The exam is tied to both the implementation and the term of p, so later score
            // searches by PeriodId find its scores.
            var e = new M.Exam { ExamId = Guid.NewGuid(), ImpId = p.ImpId, PeriodId = p.PeriodId, ExamName = name, CreateTime = DateTime.Now };
            Assert.True(Implement.Exam.Add(C, e));
            return e;
        }

        /// <summary>
        /// Row 0 is normally the header. Every cell is written as a string, so hours and grades
        /// reach the importers as text.
        /// </summary>
        private static string Sheet(params string[][] rows)
        {
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet("s");
            for (int i = 0; i < rows.Length; i++)
                for (int j = 0; j < rows[i].Length; j++) (sheet.GetRow(i) ?? sheet.CreateRow(i)).CreateCell(j).SetCellValue(rows[i][j]);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            // The using block closes the stream before the importer opens the file. The file has a
            // random name in the temp folder and is left there.
            using (var s = File.Create(file)) book.Write(s);
            return file;
        }

        [Fact]
        public void AuditingAnImplementationPassesItsTerms()
        {
            // The implementation is created unaudited and with no students.
            var (info, _) = Implementation(0);
            Assert.Equal(2, Period.GetCount(C, info.ImpId));
            Assert.Equal(20m, Period.GetTotalClassHour(C, new List<Guid> { info.ImpId }));
            // Before the audit, the plan id yields no agreed implementation. After AuditDO, the
            // same query returns this one.
            Assert.Empty(Info.GetAgreeImpIds(C, new List<Guid> { info.PMID }));
            Assert.True(Info.AuditDO(C, info.ImpId));
            Assert.Equal(1, Info.GetModelByCache(C, info.ImpId).AuditState);
            // The audit also moves every term of the implementation to audit state 1.
            Assert.All(Period.Search<M.Period>(C, ImpId: info.ImpId), p => Assert.Equal(1, p.AuditState));
            Assert.Equal(info.ImpId, Info.GetAgreeImpIds(C, new List<Guid> { info.PMID }).Single());
        }

        /// <summary>A plan detail gets one implementation, with a term per CountTerm; asking again returns it.</summary>
        [Fact]
        public void ImplementationIsCreatedOncePerPlanDetail()
        {
            Guid pmd = Guid.NewGuid();
            // CountTerm 3 should produce terms 1, 2 and 3. Assessment 1 is expected to come back
            // as AssessSwitch.
            var detail = new Model.PlanMonth.Detail { TeachForm = "面授|网络", Assessment = 1, CountTerm = 3, YearInfo = 2031, PlanMonthDetailOriginId = Guid.NewGuid() };
            Assert.True(Info.GetImpID(C, pmd, detail, out M.Info created));
            Assert.Equal((pmd, 1), (created.PMID, created.AssessSwitch));
            Assert.Equal(new[] { 1, 2, 3 }, Period.Search<M.Period>(C, ImpId: created.ImpId).Select(p => p.PeriodNum));
            // The second call uses the same plan-detail id and gets the existing implementation
            // back instead of creating another one.
            Assert.True(Info.GetImpID(C, pmd, detail, out M.Info again));
            Assert.Equal(created.ImpId, again.ImpId);
        }

        /// <summary>Only an existing, not yet audited implementation is withdrawn (marked deleted).</summary>
        [Fact]
        public void DeleteTranWithdrawsOnlyUnauditedImplementations()
        {
            // Three cases are checked: an unknown plan id fails with the not-found message, an
            // audited implementation fails with the already-audited message, and only the open one
            // is withdrawn, after which GetModelByPID returns null.
            Assert.False(Info.DeleteTran(C, Guid.NewGuid(), "admin", out string error));
            Assert.Equal("未找到对应实施信息", error);
            Assert.False(Info.DeleteTran(C, Implementation(1).info.PMID, "admin", out error));
            Assert.Equal("实施已审核通过", error);
            var open = Implementation(0).info;
            Assert.True(Info.DeleteTran(C, open.PMID, "admin", out error));
            Assert.Null(Info.GetModelByPID(C, open.PMID));
        }

        [Fact]
        public void ExamScoresAreCreatedForEveryStudentAndDeletedWithTheExam()
        {
            // There are two students and one exam, so UpdateSocreResult should create two score
            // rows.
            var (_, p) = Implementation(0, "im01", "im02");
            var exam = Exam(p, "理论");
            Assert.True(ExamScore.UpdateSocreResult(C, p.PeriodId));
            var scores = ExamScore.Search<M.ExamScore>(C, PeriodId: p.PeriodId);
            Assert.Equal(2, scores.Count);
            // The grade is changed on the returned model and saved with UpdateScoreOnly, then read
            // back by id.
            scores[0].Grade = 88;
            Assert.True(ExamScore.UpdateScoreOnly(C, scores[0]));
            Assert.Equal(88m, ExamScore.GetModel(C, scores[0].ExamScoreID).Grade);
            // Deleting the exam should also remove its scores for the term, which leaves the
            // PeriodId search empty.
            Assert.True(Implement.Exam.DeleteExamALL(C, exam.ExamId, p.PeriodId));
            Assert.Null(Implement.Exam.GetModel(C, exam.ExamId));
            Assert.Empty(ExamScore.Search<M.ExamScore>(C, PeriodId: p.PeriodId));
        }

        [Fact]
        public void StudentImportRejectsAnUnknownUser()
        {
            var (info, p) = Implementation(0);
            // An exam has to exist for the term, because a successful student import is expected
            // to create one score row for the new student.
            Exam(p, "实操");
            string[] head = { "用户名", "姓名" };
            // Sheet rows are header at index 0, im01 at index 1 and nobody at index 2. The error's
            // IntValue of 2 therefore points at the unknown user's row.
            var bad = new StudentImport { CustomerToken = C, PeriodID = p.PeriodId, OpenFilePath = Sheet(head, new[] { "im01", "Nim01" }, new[] { "nobody", "X" }) };
            Assert.False(bad.BeginWorkSynchronization());
            Assert.Equal((2, "用户名“nobody”不存在在人员表中"), (bad.Errors.Single().IntValue, bad.Errors.Single().ShowMessage));
            // The rejected run adds nothing, not even its valid im01 row: after this import, the
            // search finds im01 exactly once.
            Assert.True(new StudentImport { CustomerToken = C, PeriodID = p.PeriodId, OpenFilePath = Sheet(head, new[] { "im01", "Nim01" }) }.BeginWorkSynchronization());
            Assert.Equal("im01", Student.Search<M.Student>(C, PeriodId: p.PeriodId).Single().Username);
            Assert.Single(ExamScore.Search<M.ExamScore>(C, PeriodId: p.PeriodId));
        }

        /// <summary>Attendance above the term's class hours rejects the row; a valid sheet sets hours, result and grade.</summary>
        [Fact]
        public void ScoreImportChecksHoursAgainstTheTerm()
        {
            var (info, p) = Implementation(0, "im01");
            Exam(p, "期末");
            // The first header is the exam's name, and its column holds the grade. Row 2 uses
            // im02, who is a staff member but not yet a student, with 12 hours, which is above the
            // term's 10.
            string[] head = { "期末", "用户名", "考勤课时", "最终结果" };
            var bad = new ScoreImport { CustomerToken = C, ImpID = info.ImpId, PeriodID = p.PeriodId, OpenFilePath = Sheet(head, new[] { "90", "im01", "8", "良好" }, new[] { "70", "im02", "12", "合格" }) };
            Assert.False(bad.BeginWorkSynchronization());
            Assert.Equal((2, "考勤课时超出范围"), (bad.Errors.Single().IntValue, bad.Errors.Single().ShowMessage));
            Assert.True(new ScoreImport { CustomerToken = C, ImpID = info.ImpId, PeriodID = p.PeriodId, OpenFilePath = Sheet(head, new[] { "90", "im01", "8", "良好" }) }.BeginWorkSynchronization());
            var s = Student.Search<M.Student>(C, PeriodId: p.PeriodId).Single();
            // A valid row sets the student's attendance hours to 8 and stores the result as the
            // enum's integer value.
            Assert.Equal((8m, (int)M.Student.ResultEnum.良好), (s.CountClassHour, s.Result));
            Assert.Equal(90m, ExamScore.Search<M.ExamScore>(C, StudentId: s.StudentId).Single().Grade);
        }

        [Fact]
        public void StudentImportAddsAUsernameRepeatedInTheSheetOnce()
        {
            var (_, p) = Implementation(0);
            Exam(p, "实操");
            // The same username appears on two rows, and the import adds it as a student only
            // once.
            Assert.True(new StudentImport { CustomerToken = C, PeriodID = p.PeriodId, OpenFilePath = Sheet(new[] { "用户名", "姓名" }, new[] { "im02", "Nim02" }, new[] { "im02", "Nim02" }) }.BeginWorkSynchronization());
            Assert.Single(Student.Search<M.Student>(C, PeriodId: p.PeriodId));
        }

        /// <summary>A new username on two rows makes one student (the later grade wins); a student no longer among the staff gets the missing score.</summary>
        [Fact]
        public void ScoreImportTakesRepeatedRowsAndStudentsWithoutAStaffRecord()
        {
            // imgone is already a student of the term but has no People record.
            var (info, p) = Implementation(0, "imgone");
            Exam(p, "期末");
            string[] head = { "期末", "用户名", "考勤课时", "最终结果" };
            // im01 is not yet a student, and its two rows carry 90 and then 80. Ordered by
            // username, im01 sorts before imgone because '0' comes before 'g', so the expected
            // grades read 80 for im01 and 70 for imgone.
            Assert.True(new ScoreImport { CustomerToken = C, ImpID = info.ImpId, PeriodID = p.PeriodId, OpenFilePath = Sheet(head, new[] { "90", "im01", "8", "良好" }, new[] { "80", "im01", "8", "良好" }, new[] { "70", "imgone", "8", "合格" }) }.BeginWorkSynchronization());
            var grades = Student.Search<M.Student>(C, PeriodId: p.PeriodId).OrderBy(s => s.Username).Select(s => ExamScore.Search<M.ExamScore>(C, StudentId: s.StudentId).Single().Grade);
            Assert.Equal(new decimal[] { 80, 70 }, grades);
        }

        [Fact]
        public void CachedExamsAndScoresFollowTheirChanges()
        {
            var (info, p) = Implementation(0, "im01");
            var exam = Exam(p, "缓存");
            Assert.True(ExamScore.UpdateSocreResult(C, p.PeriodId));
            var score = ExamScore.Search<M.ExamScore>(C, PeriodId: p.PeriodId).Single();
            // The cache lookup finds the score once UpdateSocreResult has created it.
            Assert.NotNull(ExamScore.GetModelByCache(C, score.ExamScoreID));
            score.Grade = 77;
            Assert.True(ExamScore.UpdateScoreOnly(C, score));
            // After UpdateScoreOnly, the cached read already shows 77, not the grade cached before
            // the update.
            Assert.Equal(77m, ExamScore.GetModelByCache(C, score.ExamScoreID).Grade);
            Assert.NotNull(Implement.Exam.GetModelByCache(C, exam.ExamId));
            Assert.True(Implement.Exam.DeleteExamALL(C, exam.ExamId, p.PeriodId));
            // Deleting the exam also clears its cached entry.
            Assert.Null(Implement.Exam.GetModelByCache(C, exam.ExamId));
            var old = new M.AssessScore { Id = Guid.NewGuid(), ImpId = info.ImpId, PeriodId = p.PeriodId, TeacherId = "t1", ResultScore = 60, Creator = "", CreateTime = DateTime.Now };
            Assert.True(AssessScore.SaveList(C, info.ImpId, new List<M.AssessScore> { old }, p.PeriodId));
            Assert.NotNull(AssessScore.GetModelByCache(C, old.Id));
            // Saving an empty list for the term replaces the earlier list. The old score
            // disappears, and so does its cached copy.
            Assert.True(AssessScore.SaveList(C, info.ImpId, new List<M.AssessScore>(), p.PeriodId));
            Assert.Null(AssessScore.GetModelByCache(C, old.Id));
        }

        [Fact]
        public void ScoreTemplateListsTheStudentsAndExams()
        {
            var (_, p) = Implementation(0, "im02");
            Exam(p, "笔试");
            // The template is written to SaveFilePath, which the test then opens as a workbook.
            var export = new CreatScoreImportTemplate { CustomerToken = C, PeriodID = p.PeriodId, SaveFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx") };
            Assert.True(export.BeginWorkSynchronization());
            using (var s = File.OpenRead(export.SaveFilePath))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                // The header has four fixed columns followed by one column per exam of the term,
                // named after the exam.
                Assert.Equal(new[] { "用户名", "姓名", "考勤课时", "最终结果", "笔试" }, sheet.GetRow(0).Cells.Select(c => c.ToString()));
                // Row 1 is the term's only student, and the name column holds the People name
                // Nim02.
                Assert.Equal("Nim02", sheet.GetRow(1).GetCell(1).ToString());
            }
        }

        /// <summary>A term's assessment, its satisfaction results (saved again, the old ones replaced) and its study-class link.</summary>
        [Fact]
        public void AssessmentSatisfactionAndClassLinkAreKeptPerTerm()
        {
            var (info, p) = Implementation(0);
            var a = new M.Assess { AssessId = Guid.NewGuid(), ImpId = info.ImpId, PeriodId = p.PeriodId, Summary = "良好", Creator = "admin", CreateTime = DateTime.Now };
            Assert.True(Assess.Add(C, a));
            Assert.Equal("良好", Assess.GetModelByCache(C, a.AssessId).Summary);
            // Each call makes a score with a new Id and a new satisfaction type.
            M.AssessScore Score(decimal v) => new M.AssessScore { Id = Guid.NewGuid(), ImpId = info.ImpId, PeriodId = p.PeriodId, TeacherId = "t1", SatisfyTypeId = Guid.NewGuid(), ResultScore = v, Creator = "", CreateTime = DateTime.Now };
            Assert.True(AssessScore.SaveList(C, info.ImpId, new List<M.AssessScore> { Score(80), Score(90) }, p.PeriodId));
            // The second save replaces both scores from the first save, so only the score of 95
            // remains for the implementation.
            Assert.True(AssessScore.SaveList(C, info.ImpId, new List<M.AssessScore> { Score(95) }, p.PeriodId));
            Assert.Equal(95m, AssessScore.Search<M.AssessScore>(C, ImpId: info.ImpId).Single().ResultScore);
            // The link maps term 1 of the implementation to term 3 of a study class.
            var link = new M.ReceiveClassData { RelationID = Guid.NewGuid(), ImpID = info.ImpId, ImpPeriodID = p.PeriodId, ImpPeriodNum = 1, StudyClassID = Guid.NewGuid(), StudyClassPeriodNum = 3 };
            Assert.True(ReceiveClassData.Add(C, link));
            Assert.Equal(3, ReceiveClassData.Search<M.ReceiveClassData>(C, ImpPeriodID: p.PeriodId).Single().StudyClassPeriodNum);
        }

        /// <summary>Plan 安全班 (plan id = detail id) carried out by one audited implementation: an external course 3h at 50 and a 教材 cost of 30.</summary>
        [Fact]
        public void CostApprovalFormsAreFilledFromThePlanAndItsImplementation()
        {
            Guid plan = Guid.NewGuid(), type = Guid.NewGuid();
            // One Guid serves as the plan id, flow id and level-plan id, and the detail inserted
            // next reuses it as its own id.
            Sql("insert into tdTraMS_Plan(PlanId,LevelFlowId,LevelPlanId,YearInfo,AuditState,SumPublishState,AddTime,DelSign,CompanyID) values (@p0,@p0,@p0,2031,1,0,getdate(),0,'TCS')", plan);
            Sql("insert into tdTraMS_PlanDetail(PlanDetailId,PlanDetailOriginId,PlanId,YearInfo,LevelPlanId,ClassCode,ClassName,CourseName,PlanTime,CountTrainee,CountTerm,CountClassHour,SumPublishState,RecitifyState,PlanLife,AddTime,DelSign,ViewFormId,EditFormId) values (@p0,@p0,@p0,2031,@p0,'AQ-01','安全班','安全','2031-05',20,1,8,0,0,0,getdate(),0,@p0,@p0)", plan);
            Sql("insert into tdTraMS_Common_CostType(TypeID,ProjType,TypeName,Mulit,OrderNum,add_time,del_sign) values (@p0,1,'教材',0,0,getdate(),0)", type);
            var ext = new Model.Teacher.Extemal { ExTeacherID = Guid.NewGuid(), RealName = "外教", Job = "教授", CompanyName = "Univ", CreateTime = DateTime.Now };
            Assert.True(Teacher.Extemal.Add(C, ext));
            var imp = new Imp.TrainImplement { ImpId = Guid.NewGuid(), PlanDetailId = plan, CompanyId = "TCW", AuditState = 1, CreateTime = DateTime.Now };
            Assert.True(new SQLServerDAL.TrainImplement.TrainImplement().Add(C, imp));
            // TeacherType 1 with the external teacher's id as text. In the Word table this row
            // appears as "外教(外部)" with job, company and the 3 hours.
            Assert.True(new SQLServerDAL.TrainImplement.TrainImpCourse().Add(C, new Imp.TrainImpCourse { TrainCourseId = Guid.NewGuid(), TrainImpId = imp.ImpId, CourseName = "课", TeacherId = ext.ExTeacherID.ToString(), TeacherName = "外教", TeacherType = 1, CountClassHour = 3, Cost = 50, AddTime = DateTime.Now }));
            Sql("insert into tdTraMS_TrainImpStudent(TrainStudentId,TrainImpId,StudentId,Source,AddTime,DelSign) values (@p0,@p1,'im01',0,getdate(),0)", Guid.NewGuid(), imp.ImpId);
            // A 教材 cost of 30 is added to the same implementation.
            Sql("insert into tdTraMS_TrainingImpCost(TrainingCostId,TrainImpId,CostTypeId,Cost,AddTime,DelSign,Year) values (@p0,@p1,@p2,30,getdate(),0,2031)", Guid.NewGuid(), imp.ImpId, type);

            // ExportCost returns a path relative to the application folder. The expected 180.00
            // equals 3 hours × 50 plus the 30 cost.
            string a = Word(ExportCostWord.ExportCost(C, plan));
            Assert.Contains("安全班", a);
            Assert.Contains("180.00", a);
            Assert.Contains("外教(外部)|教授|Univ|3", a);
            // The B form should list the plan by class code and name, as adjacent cells in one
            // table row.
            string b = Word(AQExportCostWordB.ExportCost(C, 2031, null, -1, 10, null, new string[0]));
            Assert.Contains("AQ-01|安全班", b);
        }

        /// <summary>Plan 预算班 carried out under a program whose only budget is a 评审 cost of 40, so the course budget (item 1) is 0.</summary>
        [Fact]
        public void CostSheetKeepsTheCourseBudgetAndPutsTheTotalBelowTheItems()
        {
            Guid plan = Guid.NewGuid(), program = Guid.NewGuid(), type = Guid.NewGuid();
            Sql("insert into tdTraMS_Plan(PlanId,LevelFlowId,LevelPlanId,YearInfo,AuditState,SumPublishState,AddTime,DelSign,CompanyID) values (@p0,@p0,@p0,2031,1,0,getdate(),0,'TCS')", plan);
            Sql("insert into tdTraMS_PlanDetail(PlanDetailId,PlanDetailOriginId,PlanId,YearInfo,LevelPlanId,ClassCode,ClassName,CourseName,PlanTime,CountTrainee,CountTerm,CountClassHour,SumPublishState,RecitifyState,PlanLife,AddTime,DelSign,ViewFormId,EditFormId) values (@p0,@p0,@p0,2031,@p0,'YS-01','预算班','预算','2031-06',10,1,8,0,0,0,getdate(),0,@p0,@p0)", plan);
            // The program points at the plan through both ResolveDetailId and PlanDetailId.
            Sql("insert into tdTraMS_TrainingProgram(TrainingProgramId,ResolveDetailId,PlanDetailId,LevelPlanId,PlanType,AuditState,IsSignUp,IsApplyNum,ApplyNum,IsTrainingClass,IsOnlineLocation,CountClassHour,YearInfo,AddTime,DelSign,ViewFormId,EditFormId) values (@p0,@p1,@p1,@p1,0,1,0,0,0,0,0,8,2031,getdate(),0,@p1,@p1)", program, plan);
            Sql("insert into tdTraMS_Common_CostType(TypeID,ProjType,TypeName,Mulit,OrderNum,add_time,del_sign) values (@p0,1,'评审',0,0,getdate(),0)", type);
            // This 评审 cost of 40 is the program's only budget row.
            Sql("insert into tdTraMS_TrainingBudget(TrainingBudgetId,TrainingProgramId,CostTypeId,Cost,AddTime,DelSign) values (@p0,@p1,@p2,40,getdate(),0)", Guid.NewGuid(), program, type);
            // The implementation links the plan and the program, which is how the export reaches
            // the budget.
            Assert.True(new SQLServerDAL.TrainImplement.TrainImplement().Add(C, new Imp.TrainImplement { ImpId = Guid.NewGuid(), PlanDetailId = plan, TrainProgramId = program, CompanyId = "TCW", AuditState = 1, CreateTime = DateTime.Now }));
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");

            Assert.True(new Implement.Ex.ExportExcelCostA { CustomerToken = C, PlanId = plan, SaveFilePath = path }.BeginWorkSynchronization());

            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                // Row indexes are zero-based and the values are stored as text. Row 28 holds the
                // course budget, which is 0 because no course cost exists, and row 37, below the
                // items, holds the total of 40.
                Assert.Equal(0m, decimal.Parse(sheet.GetRow(28).GetCell(3).StringCellValue));
                Assert.Equal(40m, decimal.Parse(sheet.GetRow(37).GetCell(3).StringCellValue));
            }
        }

        /// <summary>The saved Word file (under the application folder) as text; table cells joined by "|".</summary>
        private static string Word(string relative)
        {
            // ".doc" is appended to the relative path, and the path is resolved against the
            // application base directory.
            using (var s = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, relative + ".doc")))
            {
                var doc = new XWPFDocument(s);
                // Paragraph texts come first, followed by one line per table row with its cells
                // joined by "|". A check such as "AQ-01|安全班" therefore matches two adjacent cells.
                return string.Join("\n", doc.Paragraphs.Select(x => x.Text).Concat(doc.Tables.SelectMany(t => t.Rows).Select(r => string.Join("|", r.GetTableCells().Select(c => c.GetText())))));
            }
        }
    }
}
