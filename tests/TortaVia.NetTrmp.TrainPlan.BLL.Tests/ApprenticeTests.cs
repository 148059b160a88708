/*
 * Exercises the apprentice business layer: agreements written through AddTrinAppernticeInfo with
 * master, apprentice and stage plans, appraisals and their files, new-employee exam scores tied to
 * the cost types of project type 603100, Excel imports of scores and agreements, and exports
 * checked cell by cell. Agreement and ExamSetup seed the data, the workbook helpers write temp
 * XLSX files with NPOI, and Read opens the first sheet of an exported file. Each test uses its own
 * company codes and usernames, so the counts in searches and exports see only that test's rows.
 */
using System;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.Apprentice;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.Apprentice;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// Shares EnvironmentFixture with the other classes in the "environment" collection, and none
    /// of them runs in parallel with it.
    /// </summary>
    [Collection("environment")]
    public class ApprenticeTests
    {
        private const string C = EnvironmentFixture.Customer;

        /// <summary>One agreement (application, master, apprentice, its stages) written through the BLL.</summary>
        private static Guid Agreement(string company, string master, int state, DateTime start, int stages = 2)
        {
            // One id ties the application, master, apprentice and every stage plan together.
            Guid app = Guid.NewGuid();
            // Stage n runs from start to start plus n months; with stages = 2, plan 1 ends one
            // month after start and plan 2 two months after.
            var plans = Enumerable.Range(1, stages).Select(n => new M.PlanInfo { ID = Guid.NewGuid(), ApplicationID = app, Number = n, TimeStart = start, TimeEnd = start.AddMonths(n), AddTime = DateTime.Now }).ToArray();
            Assert.True(ApplicationInfo.AddTrinAppernticeInfo(C,
                new M.Master { MasterID = Guid.NewGuid(), ApplicationID = app, UserName = master, Name = "Master " + master, CompanyID = company, AddTime = DateTime.Now },
                new M.Apprentice { AppernticeID = Guid.NewGuid(), ApplicationID = app, UserName = master + "a", Name = "Pupil", CompanyID = company, AddTime = DateTime.Now },
                new M.ApplicationInfo { ApplicationID = app, RelationType = 1, TimeStart = start, TimeEnd = start.AddYears(1), Periods = stages, AuditState = state, AddTime = DateTime.Now },
                plans));
            return app;
        }

        private static ISheet Read(string path)
        {
            using (var s = File.OpenRead(path)) return WorkbookFactory.Create(s).GetSheetAt(0);
        }

        [Fact]
        public void AgreementIsListedByPageAndItsStateChanges()
        {
            Guid app = Agreement("APX1", "apx1", 0, new DateTime(2023, 3, 5));
            Agreement("APX1", "apx2", 0, new DateTime(2023, 4, 5));
            // CurrentPageIndex 0 is the first page; sorting on TimeStart puts the March agreement
            // of apx1 before the April one of apx2.
            var page = new PageInfo { IsPage = true, PageSize = 1, CurrentPageIndex = 0, SortField1 = "TimeStart" };
            var list = ApplicationInfo.GetTrainAppernticeList(C, true, companyID: "APX1", year: "2023", pageInfo: page);
            Assert.Equal(2, page.RecordCount);
            Assert.Equal("apx1", list.Rows.Cast<System.Data.DataRow>().Single()["UserName"]);
            // monthList { 4 } keeps only agreements starting in April, so the single row's
            // apprentice (AppUserName) is apx2a.
            Assert.Equal("apx2a", ApplicationInfo.GetTrainAppernticeList(C, true, companyID: "APX1", year: "2023", monthList: new System.Collections.Generic.List<int> { 4 }).Rows[0]["AppUserName"]);

            var model = ApplicationInfo.GetModel(C, app);
            model.AuditState = 1;
            Assert.True(ApplicationInfo.Update(C, model));
            Assert.Equal(1, ApplicationInfo.GetModel(C, app).AuditState);
            Assert.Equal(2, PlanInfo.Search<M.PlanInfo>(C, ApplicationID: app).Count);
            // GetMasterByInfoID returns a model whose UserName is the apprentice's, master plus
            // "a".
            Assert.Equal("apx1a", BLL.Apprentice.Apprentice.GetMasterByInfoID(C, app).UserName);
            Assert.True(ApplicationInfo.Delete(C, app));
            Assert.Null(ApplicationInfo.GetModel(C, app));
        }

        [Fact]
        public void AppraisalItsFilesAndScoreRecordsAreKept()
        {
            Guid app = Guid.NewGuid();
            var appraise = new M.Appraise { AppraiseID = Guid.NewGuid(), ApplicationID = app, MasterAppraise = "good", MasterAppraiseScore = 90, IFQualified = 1, AddTime = DateTime.Now };
            Assert.True(Appraise.Add(C, appraise));
            appraise.AuditState = 1;
            Assert.True(Appraise.Update(C, appraise));
            // The appraisal is found under AuditState 1 only after the Update, and the score comes
            // back as a decimal.
            Assert.Equal(90m, Appraise.Search<M.Appraise>(C, ApplicationID: app, AuditState: 1).Single().MasterAppraiseScore);

            var record = new M.TdTraMSRecord { ID = Guid.NewGuid(), ProjID = app, Type = 1, AddTime = DateTime.Now };
            Assert.True(TdTraMSRecord.Add(C, record));
            record.Type = 2;
            // UpdateAsync is awaited by blocking on Result.
            Assert.True(TdTraMSRecord.UpdateAsync(C, record).Result);
            Assert.Equal(2, TdTraMSRecord.Search<M.TdTraMSRecord>(C, ProjID: app).Single().Type);
            var file = new M.FileInfo { ID = Guid.NewGuid(), ProjID = appraise.AppraiseID, ProjType = 2, FileID = Guid.NewGuid(), FileName = "plan.pdf", AddTime = DateTime.Now };
            Assert.True(BLL.Apprentice.FileInfo.Add(C, file));
            Assert.Equal("plan.pdf", BLL.Apprentice.FileInfo.GetModel(C, file.ID, appraise.AppraiseID, 2).FileName);
            // The lookup also filters on ProjType, so the file stored with ProjType 2 is not found
            // with ProjType 1.
            Assert.Null(BLL.Apprentice.FileInfo.GetModel(C, file.ID, ProjType: 1));
            Assert.True(Appraise.Delete(C, appraise.AppraiseID));
            Assert.Null(Appraise.GetModel(C, appraise.AppraiseID));
        }

        /// <summary>Exam types (cost types of project type 603100) "Safety" and "Skill"; a new employee "emp1" of company EMP.</summary>
        private static Model.Common.CostType[] ExamSetup(string user)
        {
            // The two exam types and the company are seeded only when no cost type of project type
            // 603100 exists yet, so repeated calls across tests share the same types.
            if (!Common.CostType.Search<Model.Common.CostType>(C, ProjType: 603100).Any())
            {
                Common.CostType.Add(C, new Model.Common.CostType { Id = Guid.NewGuid(), ProjType = 603100, Name = "Safety", OrderNum = 1, add_time = DateTime.Now });
                Common.CostType.Add(C, new Model.Common.CostType { Id = Guid.NewGuid(), ProjType = 603100, Name = "Skill", OrderNum = 2, add_time = DateTime.Now });
                NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "EMP", Name = "Emp Co", Parent = "0", State = 1, LinkId = "3001" });
            }
            // Each call adds one new employee of company EMP for the same year and month, keyed by
            // the given username.
            Assert.True(EmployeeInfo.Add(C, new M.EmployeeInfo { EmployeeId = Guid.NewGuid(), Username = user, RealName = "Zhao", CompanyId = "EMP", YearInfo = 2022, MonthInfo = 7, AddTime = DateTime.Now }));
            // Types come back ordered by OrderNum, so index 0 is Safety and index 1 is Skill when
            // these are the only ones.
            return Common.CostType.Search<Model.Common.CostType>(C, ProjType: 603100, del_sign: 0).OrderBy(t => t.OrderNum).ToArray();
        }

        [Fact]
        public void EmployeeListHasOneScorePerExamType()
        {
            var types = ExamSetup("emp1");
            // A score is stored for the second type (Skill) only.
            Assert.True(EmployeeScore.Add(C, new M.EmployeeScore { ScoreId = Guid.NewGuid(), Username = "emp1", ExamTypeId = types[1].Id, Score = 77, AddTime = DateTime.Now }));
            var emp = EmployeeInfo.GetEmployeeList(C, 2022, "EMP", -1, 0).Single(e => e.Username == "emp1");
            // GetEmployeeList gives one Scores entry per exam type, with -1 where the employee has
            // no score.
            Assert.Equal(new[] { -1d, 77d }, emp.Scores.Select(s => s.Score));
            // FieldName is "ExamType" followed by the type's 1-based position.
            Assert.Equal("ExamType2", emp.Scores[1].FieldName);
            Assert.Equal("未绑定", emp.ApprenticeState);
        }

        /// <summary>
        /// Header score columns are each type name plus a fixed suffix, matching the template
        /// export. Null cells are skipped, so their cells are absent, and an all-null row yields an
        /// empty row.
        /// </summary>
        private static string ScoreWorkbook(params string[][] rows)
        {
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet("s");
            var all = new[] { new[] { "用户名", "姓名", "所属机构", "机构编码", "Safety教育成绩(分)", "Skill教育成绩(分)" } }.Concat(rows).ToArray();
            for (int r = 0; r < all.Length; r++)
            {
                var row = sheet.GetRow(r) ?? sheet.CreateRow(r);
                for (int c = 0; c < all[r].Length; c++) if (all[r][c] != null) row.CreateCell(c).SetCellValue(all[r][c]);
            }
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            using (var f = File.Create(path)) book.Write(f);
            return path;
        }

        [Fact]
        public void ScoreImportSavesBothScoresAndMarksTheEmployeeExamined()
        {
            ExamSetup("emp2");
            // The constructor takes the customer token, the current user and the company code.
            var import = new ImportEmployeeScore(C, "mgr", "EMP") { OpenFilePath = ScoreWorkbook(new[] { "emp2", "Zhao", "Emp Co", "EMP", "81", "92" }) };
            Assert.True(import.BeginWorkSynchronization(), string.Join(";", import.Errors.Select(e => e.ShowMessage)));
            Assert.Equal(new[] { 81d, 92d }, EmployeeScore.Search<M.EmployeeScore>(C, Username: "emp2").Select(s => s.Score).OrderBy(s => s));
            // IsExam becomes 1 once every exam type has a score for the employee.
            Assert.Equal(1, EmployeeInfo.GetModel(C, "emp2").IsExam);
        }

        [Fact]
        public void ScoreImportTakesRowsWithNoNameAndSkipsEmptyRows()
        {
            ExamSetup("emp8");
            // The name cell is absent, the Skill cell is empty, and a second row has no cells.
            var import = new ImportEmployeeScore(C, "mgr", "EMP") { OpenFilePath = ScoreWorkbook(new[] { "emp8", null, "Emp Co", "EMP", "66", "" }, new string[6]) };
            Assert.True(import.BeginWorkSynchronization(), string.Join(";", import.Errors.Select(e => e.ShowMessage)));
            // Only the Safety score is saved: an empty score cell writes nothing, and the empty
            // row raises no error.
            Assert.Equal(66d, EmployeeScore.Search<M.EmployeeScore>(C, Username: "emp8").Single().Score);
        }

        [Fact]
        public void ScoreImportWithAnUnknownEmployeeSavesNothing()
        {
            ExamSetup("emp3");
            var import = new ImportEmployeeScore(C, "mgr", "EMP") { OpenFilePath = ScoreWorkbook(new[] { "emp3", "Zhao", "Emp Co", "EMP", "60", "" }, new[] { "ghost", "", "Emp Co", "EMP", "x", "" }) };
            Assert.False(import.BeginWorkSynchronization());
            // IntValue 3 is the sheet row number counting the header, so the second data row.
            Assert.Contains(import.Errors, e => e.IntValue == 3 && e.ShowMessage == "未找到ghost的新员工数据");
            Assert.Contains(import.Errors, e => e.ShowMessage == "ghost的Safety数据错误");
            // The valid emp3 row is not saved either; any row error rejects the whole file.
            Assert.Empty(EmployeeScore.Search<M.EmployeeScore>(C, Username: "emp3"));
        }

        [Fact]
        public void ScoreImportMarksOnlyEmployeesWithAllTheirOwnScores()
        {
            ExamSetup("emp6");
            ExamSetup("emp7");
            var import = new ImportEmployeeScore(C, "mgr", "EMP") { OpenFilePath = ScoreWorkbook(new[] { "emp6", "Zhao", "Emp Co", "EMP", "70", "" }, new[] { "emp7", "Zhao", "Emp Co", "EMP", "", "75" }) };
            Assert.True(import.BeginWorkSynchronization(), string.Join(";", import.Errors.Select(e => e.ShowMessage)));
            // Each employee has only one of the two scores, so neither is marked as examined.
            Assert.Equal((0, 0), (EmployeeInfo.GetModel(C, "emp6").IsExam, EmployeeInfo.GetModel(C, "emp7").IsExam));
        }

        [Fact]
        public void ScoreImportWhoseScoresCannotBeWrittenFails()
        {
            ExamSetup("emp5");
            // Score "NaN" is expected to pass the row checks but fail when written, so the import
            // reports failure and keeps no score.
            var import = new ImportEmployeeScore(C, "mgr", "EMP") { OpenFilePath = ScoreWorkbook(new[] { "emp5", "Zhao", "Emp Co", "EMP", "NaN", "" }) };
            Assert.False(import.BeginWorkSynchronization());
            Assert.Empty(EmployeeScore.Search<M.EmployeeScore>(C, Username: "emp5"));
        }

        [Fact]
        public void CompanyExportCountsAgreementsOfTheCompanyAndItsChildren()
        {
            NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "APC", Name = "Top", Parent = "0", State = 1, LinkId = "3101" });
            // The child company's Parent is APC, so the export for APC also reports the child in
            // its own row.
            NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "APC:1", Name = "Child", Parent = "APC", State = 1, LinkId = "3102" });
            Agreement("APC", "apc1", 1, new DateTime(2021, 2, 1));
            Agreement("APC:1", "apc2", 4, new DateTime(2021, 5, 1));
            Agreement("APC:1", "apc3", 0, new DateTime(2021, 6, 1));
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            var export = new ExportCompany { CustomerToken = C, CompanyId = "APC", Yearinfo = 2021, MonthValue = "0", SortField1s = "CompanyId", SaveFilePath = path };
            Assert.True(export.BeginWorkSynchronization());
            var sheet = Read(path);
            // Worked numbers for the states 1, 4 and 0: column 3 is 2 for the top company (apc1
            // and the child's apc2) and 1 for the child, column 4 is 1 and 0, and the state-0
            // agreement counts in neither.
            Assert.Equal(new[] { "APC", "Top", "2", "1" }, new[] { 1, 2, 3, 4 }.Select(c => sheet.GetRow(1).GetCell(c).StringCellValue));
            Assert.Equal(new[] { "APC:1", "1", "0" }, new[] { 1, 3, 4 }.Select(c => sheet.GetRow(2).GetCell(c).StringCellValue));
        }

        [Fact]
        public void AgreementExportListsMasterApprenticeAndStates()
        {
            NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "APE", Name = "Export Co", Parent = "0", State = 1, LinkId = "3201" });
            Guid app = Agreement("APE", "ape1", 1, new DateTime(2020, 8, 1));
            // IFQualified 5 is expected to show as not qualified, and the score is 55.
            Appraise.Add(C, new M.Appraise { AppraiseID = Guid.NewGuid(), ApplicationID = app, IFQualified = 5, AuditState = 1, MasterAppraiseScore = 55, AddTime = DateTime.Now });
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            var export = new ExportApplicationInfo { CustomerToken = C, CompanyId = "APE", Yearinfo = 2020, MonthValue = "0", SortField1s = "time", SortTypes = "ASC", SaveFilePath = path };
            Assert.True(export.BeginWorkSynchronization(), string.Join(";", export.Errors.Select(e => e.ShowMessage)));
            var row = Read(path).GetRow(1);
            Assert.Equal(new[] { "Master ape1", "ape1", "Export Co", "Pupil", "ape1a", "新员工", "通过", "通过", "未合格", "55" },
                new[] { 1, 2, 4, 5, 6, 9, 12, 13, 14, 15 }.Select(c => row.GetCell(c).StringCellValue.Replace(".00", "")));
        }

        /// <summary>
        /// Writes two sheets, basic info and stage training, linked by the application-form value
        /// in their first column.
        /// </summary>
        private static string AgreementWorkbook(string[] basic, params string[][] stages)
        {
            var book = new XSSFWorkbook();
            void Sheet(string name, string[] head, string[][] rows)
            {
                var sheet = book.CreateSheet(name);
                var all = new[] { head }.Concat(rows).ToArray();
                for (int r = 0; r < all.Length; r++)
                {
                    var row = sheet.CreateRow(r);
                    for (int c = 0; c < all[r].Length; c++) row.CreateCell(c).SetCellValue(all[r][c]);
                }
            }
            Sheet("基础信息", new[] { "申请单", "师傅编号", "师傅姓名", "师傅性别", "师傅出生年月", "师傅参加工作时间", "师傅政治面貌", "师傅文化程度", "师傅技能等级", "师傅职务/职称", "师傅岗位",
                "徒弟编号", "徒弟姓名", "徒弟性别", "徒弟出生年月", "徒弟参加工作时间", "徒弟政治面貌", "徒弟文化程度", "徒弟技能等级", "徒弟职务/职称", "徒弟岗位", "师带徒类型", "协议开始时间", "协议结束时间", "培养目标" }, new[] { basic });
            Sheet("培训基本信息", new[] { "申请单", "阶段", "培训开始时间", "培训结束时间", "学习内容", "培训目标" }, stages);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            using (var f = File.Create(path)) book.Write(f);
            return path;
        }

        /// <summary>
        /// The degree parameter fills the master's education column, the value the failing case
        /// swaps for one that is not configured.
        /// </summary>
        private static string[] Basic(string degree) => new[] { "A1", "ia01", "Master Qin", "男", "1975-01-01", "1995-07-01", "", degree, "", "", "",
            "ia02", "Pupil Han", "女", "2000-03-01", "2022-07-01", "", "本科", "", "", "", "基础型", "2024-01-01", "2024-12-31", "weld" };

        [Fact]
        public void AgreementImportSavesTheAgreementWithItsStages()
        {
            NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "ia01", Name = "Master Qin", Company = "IAC", RegTime = DateTime.Now });
            NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "ia02", Name = "Pupil Han", Company = "IAC", RegTime = DateTime.Now });
            var import = new ApplicationInfoInfoImport { CustomerToken = C, CurUsername = "ia01", PeopleRange = "IAC",
                OpenFilePath = AgreementWorkbook(Basic("本科"), new[] { "A1", "1", "2024-01-01", "2024-06-30", "basics", "safe" }, new[] { "A1", "2", "2024-07-01", "2024-12-31", "practice", "alone" }) };
            Assert.True(import.BeginWorkSynchronization(), string.Join(";", import.Errors.Select(e => e.ShowMessage)));
            // requisitionsOne lists the applications the import created; its Id is the new
            // ApplicationID.
            Guid app = import.requisitionsOne.Single().Id;
            // The agreement-type text in the basic row is stored as RelationType 3.
            Assert.Equal(3, ApplicationInfo.GetModel(C, app).RelationType);
            Assert.Equal(new[] { "basics", "practice" }, PlanInfo.Search<M.PlanInfo>(C, ApplicationID: app).OrderBy(p => p.Number).Select(p => p.Content));
            Assert.Equal("Master Qin", Master.Search<M.Master>(C, ApplicationID: app).Single().Name);

            var bad = new ApplicationInfoInfoImport { CustomerToken = C, CurUsername = "ia01", PeopleRange = "IAC", OpenFilePath = AgreementWorkbook(Basic("学前"), new[] { "A1", "1", "2024-01-01", "2024-06-30", "x", "y" }) };
            Assert.False(bad.BeginWorkSynchronization());
            // An education value not in the education settings gives one error naming the sheet,
            // row 2 and the column.
            Assert.Equal("基础信息工作表第2行【师傅文化程度】列填写的信息在学历设定中不存在！", bad.Errors.Single().ShowMessage);
        }

        [Fact]
        public void ScoreTemplateHasOneColumnPerExamType()
        {
            ExamSetup("emp4");
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            Assert.True(new ExportScoreTemplete(C) { SaveFilePath = path }.BeginWorkSynchronization());
            var head = Read(path).GetRow(0);
            // Columns 0 and 3 hold the username and company code, and from column 4 there is one
            // score column per exam type in OrderNum order.
            Assert.Equal(new[] { "用户名", "机构编码", "Safety教育成绩(分)", "Skill教育成绩(分)" }, new[] { 0, 3, 4, 5 }.Select(c => head.GetCell(c).StringCellValue));
        }

        [Theory]
        [InlineData(1, "80", "85.00")]
        [InlineData(2, "24", "22.00")]
        public void ScoreSummaryAveragesTheStagesForTheViewer(int userType, string firstStage, string average)
        {
            NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "APS" + userType, Name = "Score Co", Parent = "0", State = 1, LinkId = "330" + userType });
            Guid app = Agreement("APS" + userType, "aps" + userType, 1, new DateTime(2019, 3, 1));
            var plans = PlanInfo.Search<M.PlanInfo>(C, ApplicationID: app).OrderBy(p => p.Number).ToArray();
            plans[0].MasterAppraiseScore = 80; plans[0].AppernticeingScore = "5,5,5,5,4";
            plans[1].MasterAppraiseScore = 90; plans[1].AppernticeingScore = "4,4,4,4,4";
            Assert.True(plans.All(p => PlanInfo.Update(C, p)));
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            var export = new ExportScoreSummary { CustomerToken = C, CompanyId = "APS" + userType, Yearinfo = 2019, MonthValue = "0", SortField1s = "time", UserType = userType, SaveFilePath = path };
            Assert.True(export.BeginWorkSynchronization(), string.Join(";", export.Errors.Select(e => e.ShowMessage)));
            var row = Read(path).GetRow(1);
            // Column 13 is a third stage the two-stage agreement lacks, and the average in column
            // 10 keeps its ".00".
            Assert.Equal(new[] { "aps" + userType, average, firstStage, "无此阶段" }, new[] { 2, 10, 11, 13 }.Select(c => row.GetCell(c).StringCellValue.Replace(".00", c == 10 ? ".00" : "")));
        }

        [Fact]
        public void TypeNamesFollowTheCustomerAndFallBackForUnknownIds()
        {
            // The same id gives different names per customer token, and ids without a name give
            // the fallback text.
            Assert.Equal("提高型", ApplicationInfo.GetTypeNameBYID(C, 4));
            Assert.Equal("未知类型", ApplicationInfo.GetTypeNameBYID(C, 5));
            Assert.Equal("部门级-青苗", ApplicationInfo.GetTypeNameBYID("nettrmp.app.customer.miralix", 3));
            Assert.Equal("未知类型", ApplicationInfo.GetTypeNameBYID("nettrmp.app.customer.miralix", 4));
        }

        [Fact]
        public void AuditCompletionOfAMissingAgreementIsIgnored()
        {
            // An id with no agreement must complete without throwing.
            new ApplicationInfo().OnAuditCompleted(Guid.NewGuid(), Guid.Empty, EnvironmentFixture.DemoCompany());
        }

        [Fact]
        public void AuditCompletionMarksTheApprenticesEmployeeRecord()
        {
            Guid app = Agreement("APA", "apa1", 1, new DateTime(2024, 2, 1));
            Assert.True(EmployeeInfo.Add(C, new M.EmployeeInfo { EmployeeId = Guid.NewGuid(), Username = "apa1a", RealName = "Pupil", CompanyId = "APA", YearInfo = 2024, MonthInfo = 2, AddTime = DateTime.Now }));
            new ApplicationInfo().OnAuditCompleted(app, Guid.Empty, EnvironmentFixture.DemoCompany());
            var employee = EmployeeInfo.GetModel(C, "apa1a");
            // Completion finds the employee by the apprentice's username and stores IsApprenticed
            // 1 with the agreement id as ApprenticeId.
            Assert.Equal((1, (Guid?)app), (employee.IsApprenticed, employee.ApprenticeId));
        }
    }
}
