/*
 * Exercises the certificate business layer against the shared database of the "environment"
 * collection. It covers add, update, read and delete of certificate records, with a per-user check
 * on reads, and the Excel export that leaves out certificates already past due. It also covers the
 * Excel import driven by a custom form definition, the certificate type and forecast list tables,
 * and the cached read path. Card builds each record in company CE with a fresh ID. Tests keep
 * their rows apart by using distinct user names and certificate numbers.
 */
using System;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TortaVia.NetTrmp.TrainPlan.BLL.Certificate;
using TortaVia.NetTrmp.TrainPlan.BLL.Certificate.Prediction;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.Certificate;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class CertificateTests
    {
        private const string C = EnvironmentFixture.Customer;
        private const string Target = "Test.Certificate";
        private readonly EnvironmentFixture env;

        public CertificateTests(EnvironmentFixture env) { this.env = env; }

        /// <summary>
        /// Only the user, the certificate number and the due date vary between tests. Score,
        /// category and company are the same for every card.
        /// </summary>
        private static M.Info Card(string user, string no, DateTime due) => new M.Info
        { ID = Guid.NewGuid(), UserName = user, RealName = user, CompanyID = "CE", CompanyName = "证书单位", CertificateNo = no, CertificeteName = "电工证", Category = "123", DueDate = due, Score = 88, CreateTime = DateTime.Now };

        [Fact]
        public void CertificatesAreMaintained()
        {
            var card = Card("cm01", "M1", DateTime.Today.AddYears(1));
            Assert.True(Info.Add(C, card));
            card.Level = "高级";
            Assert.True(Info.Update(C, card));
            Assert.Equal("高级", Info.GetModel(C, card.ID, "cm01").Level);
            // With a user name given, GetModel returns null when the record belongs to someone
            // else, even though the ID exists.
            Assert.Null(Info.GetModel(C, card.ID, "other"));
            Assert.True(Info.Delete(C, card.ID));
            // Without a user name, GetModel returns nothing once the record is deleted.
            Assert.Null(Info.GetModel(C, card.ID));
        }

        [Fact]
        public void ExportListsOnlyCertificatesNotYetDue()
        {
            Info.Add(C, Card("ce01", "E1", DateTime.Today.AddMonths(6)));
            Info.Add(C, Card("ce02", "E2", DateTime.Today.AddDays(-3)));
            string path = Path.Combine(env.Root, "certificates.xlsx");
            // Two cards are added: one due in six months and one three days overdue. With these
            // arguments the export writes a header row and then only the card that is not yet due,
            // so no row at index 2 exists.
            Assert.True(new ExportData(C, "ce0", "-1", DateTime.MinValue, DateTime.MinValue, "CE", 1) { SaveFilePath = path }.BeginWorkSynchronization());

            using (var stream = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
                // Cell 1 of the header carries the 员工编号 title, and cell 6 of the first data row
                // carries the certificate number E1.
                Assert.Equal("员工编号", sheet.GetRow(0).GetCell(1).StringCellValue);
                Assert.Equal("E1", sheet.GetRow(1).GetCell(6).StringCellValue);
                Assert.Null(sheet.GetRow(2));
            }
        }

        [Fact]
        public void ImportUpdatesKnownCertificatesAddsNewOnesAndRejectsRowsWithoutUser()
        {
            Guid form = Guid.NewGuid();
            // The form defines three input fields. UserName has a required validation rule, and
            // that rule produces the only import error, for the row with an empty user.
            new CustomerForm.SQLServerDAL.FormInfo().Add(new CustomerForm.Model.FormInfo { FormId = form, Name = "证书", State = 1, CreatTime = DateTime.Now, Content =
                "{\"Title\":\"证书\",\"Rules\":[{\"type\":\"input\",\"field\":\"UserName\",\"title\":\"员工编号\",\"validate\":[{\"required\":true,\"message\":\"不能为空\"}]}," +
                "{\"type\":\"input\",\"field\":\"CertificateNo\",\"title\":\"证书编号\"},{\"type\":\"input\",\"field\":\"CertificeteName\",\"title\":\"证书名称\"}]}" });
            // Links the form to Target through the public share, so the ImportData built with
            // Target can find its field mapping.
            new CustomerForm.SQLServerDAL.UseInfo().Add(new CustomerForm.Model.UseInfo { UseId = Guid.NewGuid(), DirectShareId = PublicShare.Id, Priority = 1, TargetName = Target, EditFormId = form, ViewFormId = form, CreatTime = DateTime.Now });
            // The person record supplies the company CI and the real name that the import writes
            // into the updated certificate.
            NetTrmp.Common.BLL.People.Add(new TortaVia.NetTrmp.Common.Model.People { Username = "ci01", Name = "证书人", Company = "CI", RegTime = DateTime.Now });
            var old = Card("ci01", "I1", DateTime.Today.AddYears(2));
            Info.Add(C, old);

            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet();
            // The sheet has a header and three data rows. The first data row matches the existing
            // number I1, the second adds I2, and the third has no user. Counting the header as row
            // 1, the third data row is row 4, which is the row named in the error.
            string[][] rows = { new[] { "员工编号", "证书编号", "证书名称" }, new[] { "ci01", "I1", "电工证" }, new[] { "ci01", "I2", "焊工证" }, new[] { "", "I3", "焊工证" } };
            for (int i = 0; i < rows.Length; i++) { var r = sheet.CreateRow(i); for (int j = 0; j < 3; j++) r.CreateCell(j).SetCellValue(rows[i][j]); }
            string path = Path.Combine(env.Root, "certificates-in.xlsx");
            using (var stream = File.Create(path)) book.Write(stream);

            var import = new ImportData(Target, "admin", "CI", null, C) { OpenFilePath = path };
            Assert.True(import.BeginWorkSynchronization());

            // Exactly one error is reported, and the valid rows are still saved.
            Assert.Equal("第4行【员工编号】不能为空", Assert.Single(import.Errors).ShowMessage);
            var cards = Info.Search<M.Info>(C, UserName: "ci01", DeleteSign: 0).OrderBy(c => c.CertificateNo).ToList();
            Assert.Equal(new[] { "I1", "I2" }, cards.Select(c => c.CertificateNo));
            // The known card keeps its original ID. It takes its company and real name from the
            // person record rather than from the old card, and it records the importing user admin
            // as its updater.
            Assert.Equal((old.ID, "CI", "证书人", "admin"), (cards[0].ID, cards[0].CompanyID, cards[0].RealName, cards[0].UpdateUser));
        }

        [Fact]
        public void ForecastListsAndCertificateTypesAreMaintained()
        {
            var type = new M.Prediction.ZhCertificateType { ID = Guid.NewGuid(), Name = "特种作业" };
            Assert.True(ZhCertificateType.Add(C, type));
            var child = new M.Prediction.ZhCertificateType { ID = Guid.NewGuid(), Name = "电工", PID = type.ID };
            Assert.True(ZhCertificateType.Add(C, child));
            // The child type is found by searching on the parent's ID as PID.
            Assert.Equal("电工", ZhCertificateType.Search<M.Prediction.ZhCertificateType>(C, PID: type.ID, DelSign: 0).Single().Name);

            var list = new M.Prediction.ForecastName { ID = Guid.NewGuid(), Name = "2030电工取证", Number = 20, Type = child.ID, StartTme = DateTime.Today, EndTime = DateTime.Today.AddMonths(1), Teacher = "t", LeadShift = "l", AddTime = DateTime.Now };
            Assert.True(ForecastName.Add(C, list));
            // Changes Number from 20 to 25 so that the read-back can show the update.
            list.Number = 25;
            Assert.True(ForecastName.Update(C, list));
            Assert.Equal(25, ForecastName.GetModel(C, list.ID).Number);
            Assert.True(ForecastName.Delete(C, list.ID));
            Assert.Null(ForecastName.GetModel(C, list.ID));
        }

        [Fact]
        public void ACachedCertificateIsNotReturnedToAnotherUser()
        {
            var card = Card("cc01", "C1", DateTime.Today.AddYears(1));
            Assert.True(Info.Add(C, card));
            // GetModelByCache applies the same per-user check as GetModel: the entry is returned
            // for cc01 but null for cc02.
            Assert.Equal(card.ID, Info.GetModelByCache(C, card.ID, "cc01").ID);
            Assert.Null(Info.GetModelByCache(C, card.ID, "cc02"));
        }
    }
}
