/*
 * Tests for certificate type settings, deduction scores, certificate holders and certificate
 * applications, plus the Excel export and import of applications. Apply builds a 2030 application
 * for a company and user, and the tests vary only the due date. The import tests first register a
 * form with three field rules and link it to the Target name. They then write an xlsx whose header
 * cells match the rule titles and run ImportData on it. ImportData reports problems in Errors, and
 * the tests check either what was saved or which messages came back.
 */
using System;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TortaVia.NetTrmp.TrainPlan.BLL.YZCertificate;
using TortaVia.NetTrmp.TrainPlan.BLL.YZCertificate.Export;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.YZCertificate;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class YZCertificateTests
    {
        private const string C = EnvironmentFixture.Customer;
        private const string Target = "Test.YZCertificate";
        /// <summary>
        /// Fixture handed in by xUnit through the collection; its Root folder holds the workbooks
        /// these tests write.
        /// </summary>
        private readonly EnvironmentFixture env;

        public YZCertificateTests(EnvironmentFixture env) { this.env = env; }

        /// <summary>
        /// CertificateID is built from the user name, so yze01 gives yze01-no, which the export
        /// test expects in cell 9.
        /// </summary>
        private static M.YZCertificateApply Apply(string company, string user, DateTime due) => new M.YZCertificateApply
        { ApplyID = Guid.NewGuid(), Year = 2030, CompanyId = company, Username = user, ClassName = "电工证", CertificateID = user + "-no", ApplyType = "特种作业操作证", SendDate = new DateTime(2030, 1, 2), DueDate = due, CreateTime = DateTime.Now };

        /// <summary>
        /// Search by TypeState 7 and DeleteSign 0 must find exactly one config, with the new name.
        /// GetModel returns null once it is deleted.
        /// </summary>
        [Fact]
        public void TypeSettingsAreMaintained()
        {
            var config = new M.YZCertificateTypeConfig { ID = Guid.NewGuid(), TypeState = 7, TypeName = "焊工证", CreateTime = DateTime.Now };
            Assert.True(YZCertificateTypeConfig.Add(C, config));
            config.TypeName = "电焊工证";
            Assert.True(YZCertificateTypeConfig.Update(C, config));
            Assert.Equal("电焊工证", YZCertificateTypeConfig.Search<M.YZCertificateTypeConfig>(C, TypeState: 7, DeleteSign: 0).Single().TypeName);
            Assert.True(YZCertificateTypeConfig.Delete(C, config.ID));
            Assert.Null(YZCertificateTypeConfig.GetModel(C, config.ID));
        }

        /// <summary>
        /// Deductions are linked to an application only by ApplyId, and after Delete a search by
        /// that id is empty.
        /// </summary>
        [Fact]
        public void DeductionsOfACertificateAreKept()
        {
            Guid apply = Guid.NewGuid();
            var score = new M.YZCertificaterScore { ID = Guid.NewGuid(), ApplyId = apply, ModuleName = "违章", Score = 2.5m, NumModule = 1, CreateTime = DateTime.Now };
            Assert.True(YZCertificaterScore.Add(C, score));
            score.NumModule = 2;
            Assert.True(YZCertificaterScore.Update(C, score));
            Assert.Equal(2, YZCertificaterScore.Search<M.YZCertificaterScore>(C, ApplyId: apply).Single().NumModule);
            Assert.True(YZCertificaterScore.Delete(C, score.ID));
            Assert.Empty(YZCertificaterScore.Search<M.YZCertificaterScore>(C, ApplyId: apply));
        }

        /// <summary>
        /// GetUserTable for company YZT and year 2030 returns the holder's Username next to the
        /// type's Name. Here it gives one row, since the test adds one user with one application.
        /// FalseDelete on the type then sets DeleteSign 1 on its users, and GetModel no longer
        /// returns the type.
        /// </summary>
        [Fact]
        public void HoldersOfATypeAreListedAndSoftDeletedWithIt()
        {
            var type = new M.YZCertificateType { TypeId = Guid.NewGuid(), Name = "电工", CompanyId = "YZT", CreateTime = DateTime.Now };
            Assert.True(YZCertificateType.Add(C, type));
            var user = new M.YZCertificaterUser { ID = Guid.NewGuid(), TypeId = type.TypeId, Username = "yzt01", CreateTime = DateTime.Now };
            Assert.True(YZCertificaterUser.Add(C, user));
            Assert.True(YZCertificateApply.Add(C, Apply("YZT", "yzt01", DateTime.Today.AddYears(1))));

            var holder = YZCertificateType.GetUserTable(C, "YZT", 2030).Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal(("yzt01", "电工"), (holder["Username"], holder["Name"]));

            Assert.True(YZCertificateType.FalseDelete(C, type.TypeId));
            Assert.Equal(1, YZCertificaterUser.GetModel(C, user.ID).DeleteSign);
            Assert.Null(YZCertificateType.GetModel(C, type.TypeId));
        }

        /// <summary>
        /// No assert follows the second FalseDelete or the one on an unknown id, so xUnit fails the
        /// test only if either call throws.
        /// </summary>
        [Fact]
        public void SoftDeletingATypeAgainOrAnUnknownTypeDoesNotThrow()
        {
            var type = new M.YZCertificateType { TypeId = Guid.NewGuid(), Name = "焊工", CompanyId = "YZT", CreateTime = DateTime.Now };
            Assert.True(YZCertificateType.Add(C, type));
            Assert.True(YZCertificateType.FalseDelete(C, type.TypeId));
            YZCertificateType.FalseDelete(C, type.TypeId);
            YZCertificateType.FalseDelete(C, Guid.NewGuid());
            Assert.Null(YZCertificateType.GetModel(C, type.TypeId));
        }

        /// <summary>
        /// Company YZE gets two applications, one due in six months and one that expired three days
        /// ago. The export must hold the header and only the first of them, so row 2 is absent.
        /// </summary>
        [Fact]
        public void ExportListsOnlyCertificatesNotYetDue()
        {
            var valid = Apply("YZE", "yze01", DateTime.Today.AddMonths(6));
            Assert.True(YZCertificateApply.Add(C, valid));
            Assert.True(YZCertificateApply.Add(C, Apply("YZE", "yze02", DateTime.Today.AddDays(-3))));
            Assert.NotNull(YZCertificateApply.GetModel(C, valid.ApplyID, true));
            string path = Path.Combine(env.Root, "yz-certificates.xlsx");
            var export = new ExportData(C, null, null, DateTime.MinValue, DateTime.MinValue, "YZE", 1, 0, null) { ExamResult = null, SaveFilePath = path };
            Assert.True(export.BeginWorkSynchronization(), string.Join(";", export.Errors.Select(e => e.ShowMessage)));

            using (var stream = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
                Assert.Equal("员工编号", sheet.GetRow(0).GetCell(2).StringCellValue);
                // Cells 2, 8 and 9 of the data row hold the username, ClassName and CertificateID.
                Assert.Equal(new[] { "yze01", "电工证", "yze01-no" }, new[] { 2, 8, 9 }.Select(c => sheet.GetRow(1).GetCell(c).StringCellValue));
                Assert.Null(sheet.GetRow(2));
            }
        }

        /// <summary>
        /// Each call registers a new form whose three rules map the Username, ApplyType and
        /// ClassName fields to titles equal to the header cells written below. It links that form
        /// to Target through a UseInfo row and adds a type config with TypeState 2. It then writes
        /// the header plus the given rows to a fresh xlsx under Root and runs ImportData for
        /// creator admin, company YZI and year 2030. The caller gets the import back to read its
        /// Errors.
        /// </summary>
        private ImportData Import(params string[][] rows)
        {
            Guid form = Guid.NewGuid();
            new CustomerForm.SQLServerDAL.FormInfo().Add(new CustomerForm.Model.FormInfo { FormId = form, Name = "取证", State = 1, CreatTime = DateTime.Now, Content =
                "{\"Title\":\"取证\",\"Rules\":[{\"type\":\"input\",\"field\":\"Username\",\"title\":\"员工编号\"},{\"type\":\"input\",\"field\":\"ApplyType\",\"title\":\"证书类型\"},{\"type\":\"input\",\"field\":\"ClassName\",\"title\":\"证书名称\"}]}" });
            new CustomerForm.SQLServerDAL.UseInfo().Add(new CustomerForm.Model.UseInfo { UseId = Guid.NewGuid(), DirectShareId = PublicShare.Id, Priority = 1, TargetName = Target, EditFormId = form, ViewFormId = form, CreatTime = DateTime.Now });
            YZCertificateTypeConfig.Add(C, new M.YZCertificateTypeConfig { ID = Guid.NewGuid(), TypeState = 2, TypeName = "高压电工", CreateTime = DateTime.Now });

            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet();
            var all = new[] { new[] { "员工编号", "证书类型", "证书名称" } }.Concat(rows).ToArray();
            for (int i = 0; i < all.Length; i++) { var r = sheet.CreateRow(i); for (int j = 0; j < 3; j++) r.CreateCell(j).SetCellValue(all[i][j]); }
            string path = Path.Combine(env.Root, Guid.NewGuid() + ".xlsx");
            using (var stream = File.Create(path)) book.Write(stream);
            var import = new ImportData(Target, "admin", "YZI", null, C, null, Guid.Empty, 2030, 0, null) { OpenFilePath = path };
            import.BeginWorkSynchronization();
            return import;
        }

        /// <summary>
        /// The row's type text is accepted and its name matches the configured type, so one
        /// application is saved. ApplyType comes back as 2, the configured TypeState, and not as
        /// the sheet text. Year is the current year, not the 2030 passed in, and Creator is admin.
        /// </summary>
        [Fact]
        public void ImportSavesCertificatesOfConfiguredTypes()
        {
            var import = Import(new[] { "yzi01", "特种作业操作证", "高压电工" });
            Assert.Empty(import.Errors);
            var saved = YZCertificateApply.Search<M.YZCertificateApply>(C, Username: "yzi01", isWhole: false).Single();
            Assert.Equal(("2", "高压电工", DateTime.Now.Year, "admin"), (saved.ApplyType, saved.ClassName, saved.Year, saved.Creator));
        }

        /// <summary>
        /// One row has an unconfigured name and the other an unknown type. Errors holds one message
        /// for the first row and two for the second, in that order, and neither row is saved.
        /// </summary>
        [Fact]
        public void ImportWithAnUnknownTypeOrNameSavesNothing()
        {
            var import = Import(new[] { "yzi02", "特种作业操作证", "低压电工" }, new[] { "yzi03", "驾驶证", "高压电工" });
            Assert.Equal(new[] { "第2行证书名称不正确！", "第4行证书类型名称不正确！", "第4行证书名称不正确！" }, import.Errors.Select(e => e.ShowMessage));
            Assert.Empty(YZCertificateApply.Search<M.YZCertificateApply>(C, Username: "yzi0%", isWhole: false));
        }
    }
}
