/*
 * Exercises the TrainPlan apply business layer against the shared environment fixture: certificate
 * applications with their certified users and records, filled-in certificate info and its Excel
 * export, cached CertificateApply reads, and the Excel imports for renewals, fill-ins and
 * applicants. Helpers seed an approved application and write throwaway XLSX files to the temp
 * folder with NPOI, with the header in row 0 and data from row 1; import error texts count the
 * header, so the first data row is reported as row 2. Each import test runs
 * BeginWorkSynchronization and then checks either the saved records or the collected Errors and
 * the staged cache entries. Every test uses its own user names, company codes or fresh Guids, so
 * tests sharing one customer's data do not see each other's rows.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.Apply;
using TortaVia.NetTrmp.TrainPlan.BLL.Apply.Export;
using Xunit;
using G = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply;
using PeopleModel = TortaVia.NetTrmp.Common.Model.People;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// Joining the xUnit "environment" collection shares EnvironmentFixture with the other classes
    /// in it and keeps their tests from running in parallel.
    /// </summary>
    [Collection("environment")]
    public class ApplyTests
    {
        /// <summary>
        /// Customer token passed first to every BLL call and set as CustomerToken on each import
        /// and export.
        /// </summary>
        private const string C = EnvironmentFixture.Customer;

        [Fact]
        public void CertificateApplicationIsPagedAndItsStateChanges()
        {
            var apply = new G.CertApply { Id = Guid.NewGuid(), Name = "CP welders", Reason = "new plant", CreateTime = DateTime.Now, AuditState = 0 };
            Assert.True(CertApply.Add(C, apply));
            Assert.True(CertApply.Add(C, new G.CertApply { Id = Guid.NewGuid(), Name = "CP fitters", CreateTime = DateTime.Now, AuditState = 0 }));
            // PageSize 1 with sort on Name: both added names match the "CP %" pattern and sort as
            // fitters then welders, so page index 1 (the second page, since index 0 is the first)
            // holds only the welders application.
            var page = new PageInfo { IsPage = true, PageSize = 1, CurrentPageIndex = 1, SortField1 = "Name" };
            Assert.Equal("CP welders", CertApply.Search<G.CertApply>(C, Name: "CP %", pageInfo: page).Single().Name);
            // RecordCount is filled by Search with the total number of matches, not the number of
            // rows on the page.
            Assert.Equal(2, page.RecordCount);

            apply.AuditState = 1;
            Assert.True(CertApply.Update(C, apply));
            Assert.Equal(1, CertApply.GetModel(C, apply.Id).AuditState);
            Assert.True(CertApply.Delete(C, apply.Id));
            // The deletion is observed through a DeleteSign 0 search, which no longer returns the
            // row.
            Assert.Empty(CertApply.Search<G.CertApply>(C, Id: apply.Id, DeleteSign: 0));
        }

        [Fact]
        public void CompletedAuditAddsAndWithdrawsTheCertifiedPeopleOfItsRecords()
        {
            string company = EnvironmentFixture.DemoCompany();
            Guid work = Guid.NewGuid(), type = Guid.NewGuid();
            // AuditState 1 marks the application as the one being completed; its records below
            // point at it through ProjId.
            var apply = new G.CertApply { Id = Guid.NewGuid(), Name = "CA audit", CreateTime = DateTime.Now, AuditState = 1 };
            Assert.True(CertApply.Add(C, apply));
            // The person "old" is already certified for this work and work type before the audit
            // completes.
            Assert.True(CertApplyUser.Add(C, new G.CertApplyUser { Id = Guid.NewGuid(), WorkId = work, WorkTypeId = type, UserName = "old", CreateTime = DateTime.Now }));
            // State 0 on a record adds its person and state 1 withdraws it, so after completion
            // only "new" should remain certified for the work id.
            foreach (var (user, state) in new[] { ("new", 0), ("old", 1) })
                Assert.True(CertApplyRecord.Add(C, new G.CertApplyRecord { Id = Guid.NewGuid(), WorkId = work, WorkTypeId = type, ProjId = apply.Id, UserName = user, State = state, CreateTime = DateTime.Now }));

            // Guid.Empty is passed as the second argument; the company value comes from the
            // fixture.
            new CertApply().OnAuditCompleted(apply.Id, Guid.Empty, company);

            Assert.Equal(new[] { "new" }, CertApplyUser.Search<G.CertApplyUser>(C, WorkId: work, DeleteSign: 0).Select(u => u.UserName));
        }

        [Fact]
        public void CertifiedPeopleAndTheirApplicationRecordsAreKept()
        {
            Guid work = Guid.NewGuid(), type = Guid.NewGuid(), proj = Guid.NewGuid();
            var user = new G.CertApplyUser { Id = Guid.NewGuid(), WorkId = work, WorkTypeId = type, UserName = "cu01", RealName = "Qian", CreateTime = DateTime.Now };
            Assert.True(CertApplyUser.Add(C, user));
            // GetModel needs the work id and work type id as well as the user's own id.
            Assert.Equal("Qian", CertApplyUser.GetModel(C, user.Id, work, type).RealName);
            var record = new G.CertApplyRecord { Id = Guid.NewGuid(), WorkId = work, WorkTypeId = type, ProjId = proj, UserName = "cu01", RealName = "Qian", State = 1, CreateTime = DateTime.Now };
            Assert.True(CertApplyRecord.Add(C, record));
            Assert.Equal(1, CertApplyRecord.Search<G.CertApplyRecord>(C, ProjId: proj).Single().State);

            // Setting DeleteSign to 1 through Update hides the person from DeleteSign 0 searches
            // without a Delete call.
            user.DeleteSign = 1;
            Assert.True(CertApplyUser.Update(C, user));
            Assert.Empty(CertApplyUser.Search<G.CertApplyUser>(C, WorkId: work, DeleteSign: 0));
            Assert.True(CertApplyRecord.Delete(C, proj)); // deletes by project
            // The record is looked up by its own id after deleting by project, proving the project
            // delete removed it.
            Assert.Null(CertApplyRecord.GetModel(C, record.Id));
        }

        [Fact]
        public void FilledInCertificatesOfAnApplicationAreExportedWithTheirFormFields()
        {
            Guid apply = Guid.NewGuid(), fillin = Guid.NewGuid();
            var info = new Model.Apply.CertificateFillin_Info { FillinID = fillin, CertificateNo = "Z-01", CertificeteName = "焊工证", DueDate = DateTime.Today, CreateTime = DateTime.Now,
                ExtendData = "<root><Gender>男</Gender><Lscore>91</Lscore></root>" };
            Assert.True(CertificateFillin_Info.Add(C, info));
            Assert.True(BLL.CertificateUser.Add(C, new Model.CertificateUser { ID = Guid.NewGuid(), ApplyID = apply, FillinID = fillin, Name = "孙", CreateTime = DateTime.Now }));
            // GetFillinInfo returns a table that carries the linked CertificateUser's Name, so the
            // user row must be added before the lookup.
            Assert.Equal("孙", CertificateFillin_Info.GetFillinInfo(C, fillin).Rows[0]["Name"]);

            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            Assert.True(new ExportDuplicateCertificateZh { CustomerToken = C, ApplyID = apply, SaveFilePath = path }.BeginWorkSynchronization());
            IRow row;
            using (var s = File.OpenRead(path)) row = WorkbookFactory.Create(s).GetSheetAt(0).GetRow(1);
            // Columns 1, 2, 11, 16 and 17 of the first data row hold the user name, the Gender and
            // Lscore values taken from ExtendData, then the certificate number and name.
            Assert.Equal(new[] { "孙", "男", "91", "Z-01", "焊工证" }, new[] { 1, 2, 11, 16, 17 }.Select(c => row.GetCell(c).StringCellValue));
        }

        [Fact]
        public void CachedCertificateApplicationFollowsUpdateAndDelete()
        {
            var apply = new Model.CertificateApply { ApplyID = Guid.NewGuid(), CompanyId = "CCA", CompanyName = "Cache Co", AuditState = 0, DeleteSign = 0, TypeID = Guid.NewGuid(), CreateTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(CertificateApply.Add(C, apply));
            // Each GetModelByCache call after Update and Delete must reflect the change, so the
            // cache is refreshed on writes rather than serving the first read.
            Assert.Equal(0, CertificateApply.GetModelByCache(C, apply.ApplyID).AuditState);
            apply.AuditState = 1;
            Assert.True(CertificateApply.Update(C, apply));
            Assert.Equal(1, CertificateApply.GetModelByCache(C, apply.ApplyID).AuditState);
            Assert.True(CertificateApply.Delete(C, apply.ApplyID));
            // Delete keeps the record reachable through the cache with DeleteSign 1 instead of
            // returning null.
            Assert.Equal(1, CertificateApply.GetModelByCache(C, apply.ApplyID).DeleteSign);
        }

        /// <summary>An approved renewal application (type 电工) of company CDC with one applicant "Sun(user)" waiting for its certificate.</summary>
        private static Model.CertificateUser Renewal(string user)
        {
            // The person registered here supplies the company code "CDC" that the import tests use
            // as PeopleRange.
            NetTrmp.Common.BLL.People.Add(new PeopleModel { Username = user, Name = "Sun", Company = "CDC", RegTime = DateTime.Now });
            Guid apply = Guid.NewGuid(), type = Guid.NewGuid();
            Assert.True(CertificateType.Add(C, new Model.CertificateType { ID = type, Name = "电工", CreateTime = DateTime.Now }));
            // AuditState 1 makes the application approved; CompanyName is set only here, and the
            // renewal import later copies it into the fill-in.
            Assert.True(CertificateApply.Add(C, new Model.CertificateApply { ApplyID = apply, CompanyId = "CDC", CompanyName = "Dup Co", ImpChargerID = user, PlanChargerID = user, AuditState = 1, TypeID = type, CreateTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() }));
            // The applicant starts with no FillinID; the import tests check whether one was
            // linked. Its Name embeds the username in parentheses, as every applicant built in
            // these tests does.
            var applicant = new Model.CertificateUser { ID = Guid.NewGuid(), ApplyID = apply, Name = "Sun(" + user + ")", ApplyType = 1, AuditState = 0, isImplement = 0, TypeName = "DG-9", CertificateNo = "低压电工", CreateTime = DateTime.Now };
            Assert.True(BLL.CertificateUser.Add(C, applicant));
            return applicant;
        }

        /// <summary>
        /// Writes one sheet named "s" with the head row and then each data row as string cells and
        /// returns the new temp file's path, so numbers and dates reach the importers as text.
        /// </summary>
        private static string Sheet(string[] head, params string[][] rows)
        {
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet("s");
            var all = new[] { head }.Concat(rows).ToArray();
            for (int r = 0; r < all.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < all[r].Length; c++) row.CreateCell(c).SetCellValue(all[r][c]);
            }
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            using (var f = File.Create(path)) book.Write(f);
            return path;
        }

        /// <summary>
        /// Column order of the renewal import sheet: ten columns, with category, certificate number
        /// and certificate name last.
        /// </summary>
        private static readonly string[] RenewalHead = { "员工号", "姓名", "证书等级", "取证时间", "到期时间", "发证机关", "考核成绩", "类别", "证书编号", "证书名称" };

        [Fact]
        public void RenewalImportFillsInTheApplicantsCertificateAndTheListExportsIt()
        {
            var applicant = Renewal("cd01");
            var import = new Apply.Import.DuplicateCertificateImport { CustomerToken = C, ApplyID = applicant.ApplyID.Value, CurUsername = "mgr",
                OpenFilePath = Sheet(RenewalHead, new[] { "cd01", "Sun", "高级", "2020-01-01", "2026-01-01", "安监局", "88", "复证", "", "" }) };
            // The message argument lists the import errors if the assertion fails.
            Assert.True(import.BeginWorkSynchronization(), string.Join(";", import.Errors.Select(e => e.ShowMessage)));
            var fillin = CertificateFillin_Info.GetModel(C, BLL.CertificateUser.GetModel(C, applicant.ID).FillinID.Value);
            // Score is parsed to the double 88, and CompanyName is not in the sheet: it comes from
            // the application created by Renewal.
            Assert.Equal(new object[] { "高级", "安监局", 88d, "Dup Co" }, new object[] { fillin.Level, fillin.Authority, fillin.Score, fillin.CompanyName });

            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            Assert.True(new ExportDuplicateCertificate { CustomerToken = C, ApplyID = applicant.ApplyID.Value, SaveFilePath = path }.BeginWorkSynchronization());
            IRow row;
            using (var s = File.OpenRead(path)) row = WorkbookFactory.Create(s).GetSheetAt(0).GetRow(1);
            // Columns 1 to 5 and 8 of the first data row hold the application's company name, the
            // CertificateType name, username, person name, category and the fill-in status text.
            Assert.Equal(new[] { "Dup Co", "电工", "cd01", "Sun", "复证", "未填报" }, new[] { 1, 2, 3, 4, 5, 8 }.Select(c => row.GetCell(c).StringCellValue));
        }

        [Fact]
        public void RenewalImportWithAnUnknownPersonOrWrongCategorySavesNothing()
        {
            var applicant = Renewal("cd02");
            var import = new Apply.Import.DuplicateCertificateImport { CustomerToken = C, ApplyID = applicant.ApplyID.Value, CurUsername = "mgr",
                OpenFilePath = Sheet(RenewalHead, new[] { "cd02", "Sun", "高级", "2020-01-01", "2026-01-01", "安监局", "88", "取证", "N1", "焊工证" }, new[] { "cd99", "Nobody", "初级", "2020-01-01", "bad", "局", "x", "复证", "", "" }) };
            Assert.False(import.BeginWorkSynchronization());
            // Errors follow row order; within row 3 the person check comes first, then the date,
            // then the score.
            Assert.Equal(new[] { "第2行取验证类型为：复证,您填写的类别为：取证，请进行修改！", "第3行【cd99】的人员信息不存在！", "第3行【到期时间】时间格式错误,格式：yyyy-MM-dd,例如：2022-01-01！", "第3行【考核成绩】格式错误！" },
                import.Errors.Select(e => e.ShowMessage));
            // The row errors reject the whole file, so the applicant still has no FillinID.
            Assert.Null(BLL.CertificateUser.GetModel(C, applicant.ID).FillinID);
        }

        private static readonly string[] FillinHead = { "员工号", "姓名", "代码", "类别", "考核日期", "理论成绩", "实操成绩", "更新日期", "发证日期", "复审日期", "证号", "证书名称", "理论考试视频", "实操考试视频", "备注" };

        /// <summary>
        /// The video parameter fills the practical-exam video column, the only field the fill-in
        /// tests vary.
        /// </summary>
        private static string[] FillinRow(string user, string video) => new[] { user, "Sun", "C1", "特种作业", "2024-05-01", "90", "85", "2024-05-02", "2024-05-10", "2030-05-10", "T-77", "焊工证", "l.mp4", video, "" };

        [Fact]
        public void FillinImportSavesTheCertificateAndLinksTheApplicant()
        {
            var applicant = Renewal("cf01");
            // PeriodID takes the application id, and PeopleRange is the company the applicant's
            // person belongs to.
            var import = new ApplyUserEmpInfoImportFillinZh { CustomerToken = C, CurUsername = "mgr", PeopleRange = "CDC", PeriodID = applicant.ApplyID.Value, OpenFilePath = Sheet(FillinHead, FillinRow("cf01", "s.mp4")) };
            Assert.True(import.BeginWorkSynchronization(), string.Join(";", import.Errors.Select(e => e.ShowMessage)));
            var fillin = CertificateFillin_Info.GetModel(C, BLL.CertificateUser.GetModel(C, applicant.ID).FillinID.Value);
            // CompanyID comes out as "CDC", which is both the PeopleRange and the person's
            // registered company.
            Assert.Equal(new[] { "T-77", "焊工证", "CDC" }, new[] { fillin.CertificateNo, fillin.CertificeteName, fillin.CompanyID });
        }

        [Fact]
        public void FillinImportWithAMissingVideoSavesNothing()
        {
            var applicant = Renewal("cf02");
            var import = new ApplyUserEmpInfoImportFillinZh { CustomerToken = C, CurUsername = "mgr", PeopleRange = "CDC", PeriodID = applicant.ApplyID.Value, OpenFilePath = Sheet(FillinHead, FillinRow("cf02", "")) };
            Assert.False(import.BeginWorkSynchronization());
            // An empty practical-exam video cell produces one row error and stops the whole
            // import.
            Assert.Equal("第2行【】实操考试视频不能为空！", import.Errors.Single().ShowMessage);
            Assert.Null(BLL.CertificateUser.GetModel(C, applicant.ID).FillinID);
        }

        [Fact]
        public void FillinImportSavesEveryRowOfTheSheet()
        {
            var first = Renewal("cf03");
            NetTrmp.Common.BLL.People.Add(new PeopleModel { Username = "cf04", Name = "Sun", Company = "CDC", RegTime = DateTime.Now });
            // A second applicant on the same application, whose person is registered without a
            // certificate type.
            var second = new Model.CertificateUser { ID = Guid.NewGuid(), ApplyID = first.ApplyID, Name = "Sun(cf04)", ApplyType = 1, AuditState = 0, CreateTime = DateTime.Now };
            Assert.True(BLL.CertificateUser.Add(C, second));
            var import = new ApplyUserEmpInfoImportFillinZh { CustomerToken = C, CurUsername = "mgr", PeopleRange = "CDC", PeriodID = first.ApplyID.Value, OpenFilePath = Sheet(FillinHead, FillinRow("cf03", "s.mp4"), FillinRow("cf04", "s.mp4")) };
            Assert.True(import.BeginWorkSynchronization(), string.Join(";", import.Errors.Select(e => e.ShowMessage)));
            // Both applicants get a FillinID, so the import does not stop after its first saved
            // row.
            Assert.All(new[] { first.ID, second.ID }, id => Assert.NotNull(BLL.CertificateUser.GetModel(C, id).FillinID));
        }

        [Fact]
        public void RenewalApplicantImportNeedsTheHoldersCertificate()
        {
            foreach (var u in new[] { "az01", "az02" }) NetTrmp.Common.BLL.People.Add(new PeopleModel { Username = u, Name = "Zheng", Company = "AZC", RegTime = DateTime.Now });
            // Only az01 holds a certificate, numbered Z9; az02 has none.
            Assert.True(BLL.Certificate.Info.Add(C, new Model.Certificate.Info { ID = Guid.NewGuid(), UserName = "az01", CertificateNo = "Z9", CertificeteName = "电工证", DueDate = DateTime.Today, CreateTime = DateTime.Now }));
            string[] head = { "员工号", "姓名", "性别", "身份证号", "岗位", "工种", "操作项目", "证书编号" };
            string[] good = { "az01", "Zheng", "男", "", "Fitter", "电工", "低压", "Z9" };
            var bad = new ApplyUserEmpInfoImportZh { CustomerToken = C, CurUsername = "mgr3", PeopleRange = "AZC", importType = "复证", PeriodID = Guid.NewGuid(),
                OpenFilePath = Sheet(head, good, new[] { "az02", "Zheng", "男", "", "Fitter", "电工", "低压", "Z8" }) };
            Assert.False(bad.BeginWorkSynchronization());
            Assert.Equal(2, bad.Errors.Single(e => e.ShowMessage == "未找到此该人员证书,请管理员添加!").IntValue); // the second data row

            // A fresh PeriodID and only the valid row, so the rejected run above leaves nothing
            // behind.
            var import = new ApplyUserEmpInfoImportZh { CustomerToken = C, CurUsername = "mgr3", PeopleRange = "AZC", importType = "复证", PeriodID = Guid.NewGuid(), OpenFilePath = Sheet(head, good) };
            Assert.True(import.BeginWorkSynchronization(), string.Join(";", import.Errors.Select(e => e.ShowMessage)));
            // For renewals, the staged applicant carries the holder's certificate number from the
            // sheet.
            Assert.Equal("Z9", import.certificateUsers.Single().CertificateNo);
            // Staged applicants are cached under "train_empinfo-" plus CurUsername, so each test
            // uses its own manager name to keep its entry apart.
            Assert.Single((IEnumerable)NetTrmpEnvironment.InProcessCache.Get("train_empinfo-mgr3"));
        }

        /// <summary>
        /// Same writer as Sheet but with a fixed header whose order differs: ID card sits after
        /// work type, followed by category and certificate number.
        /// </summary>
        private static string EmpWorkbook(params string[][] rows)
        {
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet("s");
            var all = new[] { new[] { "员工号", "姓名", "性别", "岗位", "工种", "身份证号", "类别", "证书编号" } }.Concat(rows).ToArray();
            for (int r = 0; r < all.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < all[r].Length; c++) row.CreateCell(c).SetCellValue(all[r][c]);
            }
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            using (var f = File.Create(path)) book.Write(f);
            return path;
        }

        [Fact]
        public void EmployeeImportStagesNewApplicantsForConfirmation()
        {
            NetTrmp.Common.BLL.People.Add(new PeopleModel { Username = "ae01", Name = "Zhou", Company = "AEC", RegTime = DateTime.Now });
            var import = new ApplyUserEmpInfoImport { CustomerToken = C, CurUsername = "mgr1", PeopleRange = "AEC", PeriodID = Guid.NewGuid(),
                OpenFilePath = EmpWorkbook(new[] { "ae01", "Zhou", "男", "Welder", "焊工", "110101199001011234", "取证", "" }) };
            Assert.True(import.BeginWorkSynchronization(), string.Join(";", import.Errors.Select(e => e.ShowMessage)));
            // Category "取证" stages the person with ApplyType new_apply.
            Assert.Equal((int)BLL.CertificateUser.ApplyTypeEnum.new_apply, import.certificateUsers.Single().ApplyType);
            Assert.Single((IEnumerable)NetTrmpEnvironment.InProcessCache.Get("train_empinfo-mgr1"));
        }

        [Fact]
        public void EmployeeImportRejectsUnknownPeopleBadIdCardsAndNumbersOnNewApplications()
        {
            NetTrmp.Common.BLL.People.Add(new PeopleModel { Username = "ae02", Name = "Wu", Company = "AEC", RegTime = DateTime.Now });
            var import = new ApplyUserEmpInfoImport { CustomerToken = C, CurUsername = "mgr2", PeopleRange = "AEC", PeriodID = Guid.NewGuid(),
                OpenFilePath = EmpWorkbook(new[] { "ae02", "Wu", "男", "Fitter", "钳工", "", "取证", "" }, new[] { "ae09", "Nobody", "男", "", "", "99123", "取证", "X1" }) };
            Assert.False(import.BeginWorkSynchronization());
            // Row 3 fails on the unknown user and on the ID card "99123"; the certificate-number
            // error for a new application carries no row number.
            Assert.Equal(new[] { "第3行【ae09】的人员信息不存在！", "第3行【身份证号】格式不正确！", "取证【证书编号】列不能填！" }, import.Errors.Select(e => e.ShowMessage));
            // A failed import stages nothing, so no cache entry exists for the user.
            Assert.Null(NetTrmpEnvironment.InProcessCache.Get("train_empinfo-mgr2"));
        }

        [Fact]
        public void EmployeeImportRejectsUnknownCategoriesAndStagesARepeatedNumberOnce()
        {
            NetTrmp.Common.BLL.People.Add(new PeopleModel { Username = "ae03", Name = "Qin", Company = "AEC", RegTime = DateTime.Now });
            // Builds the same person's row, varying only the category column.
            string[] Row(string type) => new[] { "ae03", "Qin", "男", "Welder", "焊工", "", type, "" };
            var bad = new ApplyUserEmpInfoImport { CustomerToken = C, CurUsername = "mgr4", PeopleRange = "AEC", PeriodID = Guid.NewGuid(), OpenFilePath = EmpWorkbook(Row("复训")) };
            Assert.False(bad.BeginWorkSynchronization());
            // A category other than the two accepted values gives exactly one error, on row 2.
            Assert.Equal("第2行【类别】只能填写取证或验证！", bad.Errors.Single().ShowMessage);

            var twice = new ApplyUserEmpInfoImport { CustomerToken = C, CurUsername = "mgr5", PeopleRange = "AEC", PeriodID = Guid.NewGuid(), OpenFilePath = EmpWorkbook(Row("取证"), Row("取证")) };
            Assert.True(twice.BeginWorkSynchronization(), string.Join(";", twice.Errors.Select(e => e.ShowMessage)));
            // Two identical rows stage a single applicant: the repeated entry is dropped rather
            // than reported.
            Assert.Single(twice.certificateUsers);
        }

        [Fact]
        public void NewApplicantImportNeedsNoCertificateColumnAndStagesARepeatedNumberOnce()
        {
            NetTrmp.Common.BLL.People.Add(new PeopleModel { Username = "az03", Name = "Zheng", Company = "AZC", RegTime = DateTime.Now });
            // The header has no certificate-number column at all, and the same row is passed
            // twice.
            string[] head = { "员工号", "姓名", "性别", "身份证号", "岗位", "工种", "操作项目" }, row = { "az03", "Zheng", "男", "", "Fitter", "电工", "低压" };
            var import = new ApplyUserEmpInfoImportZh { CustomerToken = C, CurUsername = "mgr6", PeopleRange = "AZC", importType = "取证", PeriodID = Guid.NewGuid(), OpenFilePath = Sheet(head, row, row) };
            Assert.True(import.BeginWorkSynchronization(), string.Join(";", import.Errors.Select(e => e.ShowMessage)));
            // With no certificate column, the single staged new applicant has a null
            // CertificateNo.
            Assert.Null(import.certificateUsers.Single().CertificateNo);
        }
    }
}
