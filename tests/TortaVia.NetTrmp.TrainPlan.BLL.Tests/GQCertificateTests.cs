/*
 * Drives the GQ certificate business layer end to end against the shared test database: record
 * maintenance and paged search, the OnAuditCompleted callbacks of projects and applications, Excel
 * templates, imports and exports. Imports and exports run through BeginWorkSynchronization. A
 * failed import leaves its per-row messages in Errors, and the position test also checks that such
 * an import stores none of the sheet's valid rows. Workbooks are built in memory with NPOI,
 * written to unique temp files by Temp and Sheet, and read back with Open. Most tests keep apart
 * by fresh Guids and their own usernames and company ids, because the database is shared with the
 * other classes of the collection.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Export;
using TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import;
using M = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// xUnit never runs test classes of one collection in parallel, so these tests and
    /// ImplementProcessTests, which names the same collection, never touch the shared database and
    /// in-process cache at the same time.
    /// </summary>
    [Collection("environment")]
    public class GQCertificateTests
    {
        /// <summary>
        /// Customer token passed as the first argument to every customer-scoped BLL call; the
        /// Common Company and People calls below take none.
        /// </summary>
        private const string C = EnvironmentFixture.Customer;

        /// <summary>
        /// Builds an applicant of the given application with Credit 1.5 and RealName equal to the
        /// username. ProjID stays unset, so a test that exports by project assigns it first.
        /// </summary>
        private static M.GQCertificateSkillLevelUser Skill(Guid apply, string user) => new M.GQCertificateSkillLevelUser
        { ID = Guid.NewGuid(), ApplyId = apply, Username = user, RealName = user, Credit = 1.5m, CreateTime = DateTime.Now };

        /// <summary>
        /// A fresh Guid file name in the system temp folder, so files written by different tests
        /// and runs never collide.
        /// </summary>
        private static string Temp(string ext) => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ext);

        /// <summary>
        /// The stream is disposed on return while callers go on reading sheets, so this relies on
        /// Create having loaded the whole workbook into memory.
        /// </summary>
        private static IWorkbook Open(string path) { using (var s = File.OpenRead(path)) return WorkbookFactory.Create(s); }

        [Fact]
        public void SkillLevelApplicantIsMaintained()
        {
            var user = Skill(Guid.NewGuid(), "gq1");
            Assert.True(GQCertificateSkillLevelUser.Add(C, user));
            // Only ApplyLevel changes before Update; the check below also shows that Credit 1.5
            // from the Add survived the update.
            user.ApplyLevel = "3";
            Assert.True(GQCertificateSkillLevelUser.Update(C, user));
            var stored = GQCertificateSkillLevelUser.GetModel(C, user.ID);
            Assert.Equal(("3", 1.5m), (stored.ApplyLevel, stored.Credit));
            // After Delete, GetModel yields null for the ID rather than throwing, which the last
            // assertion depends on.
            Assert.True(GQCertificateSkillLevelUser.Delete(C, user.ID));
            Assert.Null(GQCertificateSkillLevelUser.GetModel(C, user.ID));
        }

        [Fact]
        public void RetakeApplicantsAreSearchedByApplicationPageByPage()
        {
            // All three applicants share one new application id, so the search by ApplyId sees
            // only them.
            var apply = Guid.NewGuid();
            foreach (var name in new[] { "r1", "r2", "r3" })
                Assert.True(GQCertificateTakeReUser.Add(C, new M.GQCertificateTakeReUser { ID = Guid.NewGuid(), ApplyId = apply, Username = name, TakeType = "0", CreateTime = DateTime.Now }));
            // Sorted by Username the rows are r1, r2 on one page and r3 on the next; getting only
            // r3 with CurrentPageIndex 1 shows that page indexes start at 0.
            var page = new PageInfo { IsPage = true, PageSize = 2, CurrentPageIndex = 1, SortField1 = "Username" };
            Assert.Equal("r3", Assert.Single(GQCertificateTakeReUser.Search<M.GQCertificateTakeReUser>(C, ApplyId: apply, pageInfo: page)).Username);
            // Search writes the total match count, 3, back into the PageInfo, not the size of the
            // returned page.
            Assert.Equal(3, page.RecordCount);
        }

        /// <summary>The company of customer "demo" (the audit callbacks find the customer by company); the row is
        /// shared by the test classes: added as ImplementProcessTests adds it, else reused.</summary>

        [Fact]
        public void ApprovedSignUpProjectOpensItsEnrolmentAndImplementation()
        {
            string company = EnvironmentFixture.DemoCompany();
            // ClassHour 2.5 is chosen so the check below shows how a fractional hour is carried
            // into the enrolment.
            var project = new M.GQCertificateProject { ProjectId = Guid.NewGuid(), CompanyId = company, TrainName = "Welding", ClassHour = 2.5m, ApplyType = 3, IsSign = 1, AuditState = 1,
                ApplyStartTime = DateTime.Today, ApplyDeadline = DateTime.Today.AddDays(9), ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), CreateTime = DateTime.Now };
            Assert.True(GQCertificateProject.Add(C, project));

            // Approval is expected to create one enrolment keyed by the project id and one
            // implementation record; Guid.Empty fills the second argument.
            new GQCertificateProject().OnAuditCompleted(project.ProjectId, Guid.Empty, company);

            var enrolment = Assert.Single(ImplementProcess.StuApply.Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.StuApply>(C, ProjID: project.ProjectId));
            // The enrolment gets ProjType 4 although the project's ApplyType is 3, and ClassHour
            // 2.5 arrives as CourseTime 2, so the fraction is not kept; name and company are
            // copied from the project.
            Assert.Equal((4, 2, "Welding", company), (enrolment.ProjType, enrolment.CourseTime, enrolment.Name, enrolment.Company));
            // The implementation record starts with AuditState 0 although the project itself had
            // AuditState 1.
            Assert.Equal(0, Assert.Single(GQCertificateImp.Search<M.GQCertificateImp>(C, ProjectID: project.ProjectId)).AuditState);
        }

        [Fact]
        public void ApprovedSkillApplicationLinksItsApplicantsToTheProject()
        {
            string company = EnvironmentFixture.DemoCompany();
            // ProjectId names no stored project; the test only needs the id to be copied onto the
            // applicant.
            var apply = new M.GQCertificateApply { ApplyId = Guid.NewGuid(), ProjectId = Guid.NewGuid(), ApplyType = 3, AuditState = 1, CompanyId = company, CreateTime = DateTime.Now };
            Assert.True(GQCertificateApply.Add(C, apply));
            var user = Skill(apply.ApplyId, "gq2");
            // The result of this Add is not asserted; the applicant is the row that approval has
            // to update.
            GQCertificateSkillLevelUser.Add(C, user);

            // Approving the application writes its ProjectId into the ProjID of the applicant
            // stored under its ApplyId.
            new GQCertificateApply().OnAuditCompleted(apply.ApplyId, Guid.Empty, company);

            Assert.Equal(apply.ProjectId, GQCertificateSkillLevelUser.GetModel(C, user.ID).ProjID);
        }

        [Fact]
        public void PositionTemplateFilledInIsImportedOnlyWithoutRejectedRowsAndExported()
        {
            // Registered through the Common layer, which takes no customer token; the template
            // reads the company name GQ Plant from this record.
            NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "GQP", Name = "GQ Plant", Parent = "0", State = 1 });
            string template = Temp(".xlsx");
            // The template has a header in row 0, and row 1 comes prefilled with the company's id
            // and name in columns 0 and 1.
            Assert.True(new GQPositionImportTemplate { CompanyId = "GQP", SaveFilePath = template }.BeginWorkSynchronization());
            var book = Open(template);
            var row = book.GetSheetAt(0).GetRow(1);
            Assert.Equal(new[] { "GQP", "GQ Plant" }, new[] { 0, 1 }.Select(c => row.GetCell(c).StringCellValue));
            // Columns 2 and 3 are left for the user to fill; column 2 is what the import stores as
            // DeviceName, searched for below.
            row.CreateCell(2).SetCellValue("Unit 7");
            row.CreateCell(3).SetCellValue("Operator");
            // A second row with an unknown company id; its name Ghost is quoted in the expected
            // error message.
            var ghost = book.GetSheetAt(0).CreateRow(2);
            // Select with ToList only serves to run the cell writes; the projected zeros are
            // discarded.
            new[] { "NOPE", "Ghost", "Unit 7", "Operator" }.Select((v, i) => { ghost.CreateCell(i).SetCellValue(v); return 0; }).ToList();
            string mixed = Temp(".xlsx"), good = Temp(".xlsx");
            // The mixed file is written before the ghost row is removed and the good file after,
            // so the two files differ only by that row.
            using (var s = File.Create(mixed)) book.Write(s);
            book.GetSheetAt(0).RemoveRow(ghost);
            using (var s = File.Create(good)) book.Write(s);

            var rejected = new GQPositionImport { CustomerToken = C, CurUsername = "admin", PeopleRange = "GQP", OpenFilePath = mixed };
            // One bad row fails the whole import.
            Assert.False(rejected.BeginWorkSynchronization());
            // IntValue is the zero-based sheet row, 2 for the ghost row, and the message quotes
            // the name from column 1.
            Assert.Contains(rejected.Errors, e => e.IntValue == 2 && e.ShowMessage.Contains("【Ghost】的部门信息不存在"));
            // The valid Unit 7 row of the same sheet was not stored either, so a rejected sheet
            // leaves no rows behind.
            Assert.Empty(GQPosition.Search<M.GQPosition>(C, DeviceName: "Unit 7"));

            // Without the ghost row the same data imports.
            Assert.True(new GQPositionImport { CustomerToken = C, CurUsername = "admin", PeopleRange = "GQP", OpenFilePath = good }.BeginWorkSynchronization());
            string export = Temp(".xlsx");
            Assert.True(new ExportGQPosition { CustomerToken = C, Companys = "GQP", SaveFilePath = export }.BeginWorkSynchronization());
            var line = Open(export).GetSheetAt(0).GetRow(1);
            // The export layout differs from the template: company id in column 1, device name in
            // 3, position in 4 and, in 5, the importing user taken from CurUsername.
            Assert.Equal(new[] { "GQP", "Unit 7", "Operator", "admin" }, new[] { 1, 3, 4, 5 }.Select(c => line.GetCell(c).StringCellValue));
        }

        /// <summary>
        /// Writes the given rows as string cells to the first sheet of a new workbook, the first
        /// array as row 0 (the header), and returns the temp path.
        /// </summary>
        private static string Sheet(params string[][] rows)
        {
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet();
            for (int r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++) row.CreateCell(c).SetCellValue(rows[r][c]);
            }
            string path = Temp(".xlsx");
            using (var s = File.Create(path)) book.Write(s);
            return path;
        }

        [Fact]
        public void SpecialWorkStaffAreAddedFromTheTemplatesColumnsAndUnknownStaffRejected()
        {
            // gqs1 exists as staff; gqx in the sheet below does not.
            NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "gqs1", Name = "Zhang", Company = "GQS", RegTime = DateTime.Now });
            var apply = Guid.NewGuid();
            // The message counts sheet rows from 1, the header being 1, so gqx at zero-based index
            // 2 is reported with the number 3.
            var rejected = new SpecialWorkImport { ApplyID = apply, CustomerToken = C, CurUsername = "admin", PeopleRange = "GQS", OpenFilePath = Sheet(new[] { "员工号", "姓名" }, new[] { "gqs1", "Zhang" }, new[] { "gqx", "Nobody" }) };
            Assert.False(rejected.BeginWorkSynchronization());
            Assert.Contains(rejected.Errors, e => e.ShowMessage == "第3行【gqx】的人员信息不存在！");

            Assert.True(new SpecialWorkImport { ApplyID = apply, CustomerToken = C, CurUsername = "admin", PeopleRange = "GQS", OpenFilePath = Sheet(new[] { "员工号", "姓名" }, new[] { "gqs1", "Zhang" }) }.BeginWorkSynchronization());
            // The accepted sheet stores one special-work row under the application, with the name
            // Zhang.
            Assert.Equal("Zhang", Assert.Single(GQCertificateSpecialUser.Search<M.GQCertificateSpecialUser>(C, ApplyId: apply)).Realname);
        }

        [Fact]
        public void CertificateListFillsBlankWorkTypeAndJobFromTheStaffRecordAndDropsUnknownStaff()
        {
            // The staff record carries WorkType and Job; the certificates below leave both empty.
            NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "gqc1", Name = "Li", Company = "GQL", WorkType = "Contract", Job = "Welder", RegTime = DateTime.Now });
            // gqghost has no staff record, yet its certificate is still stored.
            foreach (var user in new[] { "gqc1", "gqghost" })
                Assert.True(GQCertificateInfo.Add(C, new M.GQCertificateInfo { ID = Guid.NewGuid(), UserName = user, CertificateNo = "GQL-1", CreateTime = DateTime.Now, ObtainType = "0" }));
            // Of the two GQL-1 certificates only gqc1's comes back from the list, so certificates
            // without a staff record are dropped from it.
            var found = Assert.Single(GQCertificateInfo.GetListBySearch(C, null, null, null, DateTime.MinValue, DateTime.MinValue), i => i.CertificateNo == "GQL-1");
            // Blank WorkType and Job are filled in from the staff record, and the stored
            // ObtainType "0" comes back as display text.
            Assert.Equal(("gqc1", "Contract", "Welder", "无"), (found.UserName, found.WorkType, found.Job, found.ObtainType));
        }

        [Fact]
        public void SkillCertificatesAreImportedOnlyWithAKnownSkillLevel()
        {
            NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "gqk1", Name = "Qin", Company = "GQK", RegTime = DateTime.Now });
            // A level counts as known only if a SkillType of that name exists; the two names added
            // here are the only accepted levels in the sheets below.
            Assert.True(BLL.SkillType.Add(C, new TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType { ID = 9201, Name = "高级工" }));
            Assert.True(BLL.SkillType.Add(C, new TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType { ID = 9202, Name = "技师" }));
            string[] head = { "所属年度", "员工账号", "姓名", "所属机构", "取复证日期(获证时间)", "有效日期", "证书编号", "发证单位", "类型", "证书等级" };
            // Only the certificate number and level vary between rows; the company column is left
            // blank.
            string[] Row(string number, string level) => new[] { "2053", "gqk1", "Qin", "", "2053-03-01", "2056-03-01", number, "Labour bureau", "取证", level };

            // The second data row's level has no SkillType, so the whole sheet is rejected and
            // that row is reported with the number 3.
            var rejected = new GQCertificate.Import.Type.Skill { CustomerToken = C, CurUsername = "admin", PeopleRange = "GQK", OpenFilePath = Sheet(head, Row("GQK-1", "高级工"), Row("GQK-2", "大师")) };
            Assert.False(rejected.BeginWorkSynchronization());
            Assert.Contains(rejected.Errors, e => e.ShowMessage == "第3行证书数据的证书等级内容不正确，请检查！");

            Assert.True(new GQCertificate.Import.Type.Skill { CustomerToken = C, CurUsername = "admin", PeopleRange = "GQK", OpenFilePath = Sheet(head, Row("GQK-1", "高级工"), Row("GQK-2", "技师")) }.BeginWorkSynchronization());
            // Both certificates are stored for gqk1; the levels are sorted so the comparison does
            // not depend on the stored order.
            Assert.Equal(new[] { "技师", "高级工" }, GQCertificateInfo.Search<M.GQCertificateInfo>(C, UserName: "gqk1").Select(i => i.Level).OrderBy(l => l));
        }

        [Fact]
        public void SkillCertificateRepeatedInOneSheetIsRejected()
        {
            // Reuses company GQK; this level type gets its own ID 9203 although the test above
            // also adds a type of that name.
            NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "gqk2", Name = "Wu", Company = "GQK", RegTime = DateTime.Now });
            Assert.True(BLL.SkillType.Add(C, new TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType { ID = 9203, Name = "高级工" }));
            string[] head = { "所属年度", "员工账号", "姓名", "所属机构", "取复证日期(获证时间)", "有效日期", "证书编号", "发证单位", "类型", "证书等级" };
            string[] row = { "2053", "gqk2", "Wu", "", "2053-03-01", "2056-03-01", "GQK-9", "Labour bureau", "取证", "高级工" };
            // The same row twice: each copy is valid on its own, so only the duplicate check can
            // reject the sheet.
            var import = new GQCertificate.Import.Type.Skill { CustomerToken = C, CurUsername = "admin", PeopleRange = "GQK", OpenFilePath = Sheet(head, row, row) };
            Assert.False(import.BeginWorkSynchronization());
            // Only the second copy is reported, with row number 3, so duplicates are found within
            // the sheet and the first copy counts as the existing one.
            Assert.Equal("第3行证书数据已存在，请检查！", Assert.Single(import.Errors).ShowMessage);
        }

        [Fact]
        public void SkillApplicantWithoutAStaffRecordIsStillExported()
        {
            // gqgone is never added as staff.
            var user = Skill(Guid.NewGuid(), "gqgone");
            // The export selects applicants by ProjID, which Skill leaves unset.
            user.ProjID = Guid.NewGuid();
            Assert.True(GQCertificateSkillLevelUser.Add(C, user));
            string path = Temp(".xlsx");
            Assert.True(new ExportSkillLevelApplyPeople { CustomerToken = C, ProjID = user.ProjID.Value, SaveFilePath = path }.BeginWorkSynchronization());
            // Row 1 is the data row, and column 1 holds the username even though no staff record
            // exists.
            Assert.Equal("gqgone", Open(path).GetSheetAt(0).GetRow(1).GetCell(1).StringCellValue);
        }

        /// <summary>Two technicians' certificates without a due date; the position filter keeps the welder only.</summary>
        [Fact]
        public void HighSkillExportKeepsThePositionFilterAndCertificatesWithoutDueDate()
        {
            NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "GQD", Name = "GQ Depot", Parent = "0", State = 1 });
            foreach (var (user, work) in new[] { ("gqd1", "Welder"), ("gqd2", "Fitter") })
            {
                NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = user, Name = user, Company = "GQD", RegTime = DateTime.Now });
                // Both certificates have only an InitialDate and no due date, and they differ only
                // by user and WorkType.
                Assert.True(GQCertificateInfo.Add(C, new M.GQCertificateInfo { ID = Guid.NewGuid(), UserName = user, CompanyID = "GQD", Category = 3, Level = "二级(技师)", WorkType = work,
                    CertificateNo = "GQD-1", InitialDate = new DateTime(2054, 1, 1), CreateTime = DateTime.Now, ObtainType = "0" }));
            }
            NetTrmpEnvironment.InProcessCache.Remove("allPeople"); // the certificate list caches the staff once
            string path = Temp(".xlsx");
            var day = new DateTime(2054, 1, 1);
            // The "Weld" argument is the position filter: it matches gqd1's WorkType Welder but
            // not Fitter; day equals both InitialDate values.
            Assert.True(new ExportData(C, "gqd", "3", DateTime.MinValue, DateTime.MinValue, null, -1, null, -1, "二级(技师)", null, null, null, null, null, "Weld", null, day, day, 0) { SaveFilePath = path }.BeginWorkSynchronization());
            var sheet = Open(path).GetSheetAt(0);
            // LastRowNum 1 means the header plus exactly one data row; column 2 holds the
            // username.
            Assert.Equal(("gqd1", 1), (sheet.GetRow(1).GetCell(2).StringCellValue, sheet.LastRowNum));
        }

        /// <summary>The overview lists a company's projects with, as AuditTime, the newest application to each (the later of the top row of each source).</summary>
        [Fact]
        public void OverviewShowsEachProjectWithItsLatestApplication()
        {
            var project = new M.GQCertificateProject { ProjectId = Guid.NewGuid(), CompanyId = "GQO", TrainName = "Crane", ApplyType = 3, AuditState = 1, DeleteSign = 0,
                ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), CreateTime = DateTime.Now };
            Assert.True(GQCertificateProject.Add(C, project));
            // Two applications a day apart; only the later time should come back as AuditTime.
            var latest = new DateTime(2031, 2, 3, 4, 5, 6);
            foreach (var time in new[] { latest.AddDays(-1), latest })
                Assert.True(GQCertificateApply.Add(C, new M.GQCertificateApply { ApplyId = Guid.NewGuid(), ProjectId = project.ProjectId, ApplyType = 3, AuditState = 1, DeleteSign = 0, CompanyId = "GQO", CreateTime = time }));

            // Company GQO and the partial name "Cra" narrow the overview to this project; a single
            // row comes back even though the project has two applications.
            System.Data.DataRow row = Assert.Single(GQCertificateProject.GetOverview(C, "GQO", 0, "Cra", -1, -1, null).Rows.Cast<System.Data.DataRow>());

            Assert.Equal((project.ProjectId, latest), ((Guid)row["ProjectId"], Convert.ToDateTime(row["AuditTime"])));
        }

        /// <summary>Of two special works of a year, the list export keeps to the one named.</summary>
        [Fact]
        public void SpecialWorkListExportKeepsToTheGivenName()
        {
            foreach (var name in new[] { "电工作业", "焊接作业" })
            {
                // Both works share Year 2047, so the year alone would export two rows.
                var work = new M.CerticateSpecialWork { ID = Guid.NewGuid(), Name = name, Year = 2047, DeleteSign = 0, Creator = "admin", CreateTime = DateTime.Now };
                Assert.True(CerticateSpecialWork.Add(C, work));
                // Each work gets one type row linked to it by OperationID.
                Assert.True(CerficateSpecialWorkType.Add(C, new M.CerficateSpecialWorkType { ID = Guid.NewGuid(), OperationID = work.ID, Name = name + "项目", Category = "A" }));
            }
            string path = Temp(".xlsx");
            Assert.True(new ExportSpecialWorkType { CustomerToken = C, Year = 2047, Name = "焊接作业", SaveFilePath = path }.BeginWorkSynchronization());
            var sheet = Open(path).GetSheetAt(0);
            // LastRowNum 1: the header plus the single type row of the named work, whose name is
            // in column 0.
            Assert.Equal(("焊接作业", 1), (sheet.GetRow(1).GetCell(0).StringCellValue, sheet.LastRowNum));
        }

        /// <summary>A special-work application's results import and its graduation export (audit mode, by application id)
        /// take the category from the project that the application names (低压电工 gives 电工).</summary>
        [Fact]
        public void SpecialWorkApplicationResultsTakeTheCategoryOfItsProject()
        {
            NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "GQG", Name = "GQ Grid", Parent = "0", State = 1 });
            NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "gqg1", Name = "Wang", Company = "GQG", RegTime = DateTime.Now });
            // SpecialProjectName is the source of the category that the import and the export are
            // expected to show.
            var project = new M.GQCertificateProject { ProjectId = Guid.NewGuid(), CompanyId = "GQG", TrainName = "Electric", SpecialProjectName = "低压电工", ApplyType = 2, AuditState = 1, DeleteSign = 0,
                ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), CreateTime = DateTime.Now };
            Assert.True(GQCertificateProject.Add(C, project));
            var apply = new M.GQCertificateApply { ApplyId = Guid.NewGuid(), ProjectId = project.ProjectId, ApplyType = 2, AuditState = 1, DeleteSign = 0, CompanyId = "GQG", CreateTime = DateTime.Now };
            Assert.True(GQCertificateApply.Add(C, apply));
            // The import fills in this existing row, as the GetModel by its ID shows below.
            var user = new M.GQCertificateSpecialUser { ID = Guid.NewGuid(), ApplyId = apply.ApplyId, Username = "gqg1", Realname = "Wang", DeleteSign = 0, CreateTime = DateTime.Now };
            Assert.True(GQCertificateSpecialUser.Add(C, user));

            // One result row for gqg1 with a certificate number; no column in the sheet gives the
            // category.
            Assert.True(new SpecialApplyImport { ApplyId = apply.ApplyId, CustomerToken = C, UserName = "admin", PeopleRange = "GQG", OpenFilePath = Sheet(
                new[] { "工号", "姓名", "合格/不合格/未上课", "取复证日期", "有效日期", "证书编号", "发证单位", "学分性质", "年份" },
                new[] { "gqg1", "Wang", "合格", "2031-01-01", "2035-01-01", "DG-1", "Bureau", "无", "2031" }) }.BeginWorkSynchronization());
            var saved = GQCertificateSpecialUser.GetModel(C, user.ID);
            // CardType is derived from the project's special name, not from the sheet.
            Assert.Equal(("DG-1", "电工"), (saved.CertificateNo, saved.CardType));
            string path = Temp(".xlsx");
            // FormId carries the application id.
            Assert.True(new GQCertificate.Export.Graduation.ExportSpecialWorkGraduatePeople { CustomerToken = C, FormId = apply.ApplyId, OperateType = 1, SaveFilePath = path }.BeginWorkSynchronization());
            var row = Open(path).GetSheetAt(0).GetRow(1);
            // The exported row holds the certificate number in column 9 and the category in column
            // 8.
            Assert.Equal(("DG-1", "电工"), (row.GetCell(9).StringCellValue, row.GetCell(8).StringCellValue));
        }
    }
}
