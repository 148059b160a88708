/*
 * Exercises the profile business layer: offline training records and training competitions, kept
 * by add, search, update and delete, and filled from Excel imports. Before each import a helper
 * registers a custom form on the public share under the importer's target name, with the first
 * column required. A second helper writes the rows to a temporary workbook. Each import test first
 * sends a sheet with one bad row to show that nothing is saved, then sends the valid rows and
 * checks the saved values.
 */
using System;
using System.IO;
using System.Linq;
using NPOI.XSSF.UserModel;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.Profile;
using Offline = TortaVia.NetTrmp.TrainPlan.BLL.Profile.OfflineTrain;
using OfflineModel = TortaVia.NetTrmp.TrainPlan.Model.Profile.OfflineTrain;
using CompetitionModel = TortaVia.NetTrmp.TrainPlan.Model.Profile.TrainCompetition;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class ProfileTests
    {
        private const string C = EnvironmentFixture.Customer;

        /// <summary>A form of the given "Field:Title" columns (the first one required), used for target on the public share.</summary>
        private static Guid Form(string target, params string[] fields)
        {
            var id = Guid.NewGuid();
            // Each "Field:Title" entry becomes one input rule. For example "Username:员工号" gives
            // field Username titled 员工号. Only index 0 gets the required validation.
            string rules = string.Join(",", fields.Select((f, i) => "{\"type\":\"input\",\"field\":\"" + f.Split(':')[0] + "\",\"title\":\"" + f.Split(':')[1] + "\"" + (i == 0 ? ",\"validate\":[{\"required\":true,\"message\":\"不能为空\"}]" : "") + "}"));
            new CustomerForm.SQLServerDAL.FormInfo().Add(new CustomerForm.Model.FormInfo { FormId = id, Name = target, State = 1, CreatTime = DateTime.Now, Content = "{\"Title\":\"t\",\"Rules\":[" + rules + "]}" });
            // The rule binds the target on the public share, so the importer with that target name
            // loads this form.
            new CustomerForm.SQLServerDAL.UseInfo().Add(new CustomerForm.Model.UseInfo { UseId = Guid.NewGuid(), DirectShareId = PublicShare.Id, Priority = 1, TargetName = target, EditFormId = id, ViewFormId = id, CreatTime = DateTime.Now });
            return id;
        }

        private static string Sheet(params string[][] rows)
        {
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet();
            // Rows are written from index 0, so the first array passed in is the title row the
            // importer matches against the form.
            for (int i = 0; i < rows.Length; i++) { var row = sheet.CreateRow(i); for (int j = 0; j < rows[i].Length; j++) row.CreateCell(j).SetCellValue(rows[i][j]); }
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            using (var s = File.Create(path)) book.Write(s);
            return path;
        }

        [Fact]
        public void OfflineTrainingIsMaintainedAndPaged()
        {
            OfflineModel Train(string name) => new OfflineModel { ID = Guid.NewGuid(), Username = "offline01", OfflineTrainName = name, ClassHour = 2m, StartTime = DateTime.Today, StopTime = DateTime.Today, DelSign = 0, AddTime = DateTime.Now };
            var first = Train("first aid");
            Assert.True(Offline.Add(C, first));
            Assert.True(Offline.Add(C, Train("fire drill")));

            // Page size 1 returns one record, while RecordCount still reports both records of
            // offline01.
            var page = new PageInfo { IsPage = true, PageSize = 1, CurrentPageIndex = 1, SortField1 = "OfflineTrainName" };
            Assert.Equal("first aid", Assert.Single(Offline.Search<OfflineModel>(C, IsSearchUsername: true, Username: "offline01", pageInfo: page)).OfflineTrainName);
            Assert.Equal(2, page.RecordCount);

            first.ClassHour = 3m;
            Assert.True(Offline.Update(C, first));
            Assert.Equal(3m, Offline.GetModel(C, first.ID).ClassHour);
            Assert.True(Offline.Delete(C, first.ID));
            // After Delete, GetModel returns null for the id.
            Assert.Null(Offline.GetModel(C, first.ID));
        }

        [Fact]
        public void OfflineImportSavesTheRowsOnlyWhenNoneStartsAfterItEnds()
        {
            Form("Test.OfflineTrain", "Username:员工号", "OfflineTrainName:培训名称", "ClassHour:学时", "StartTime:开始时间", "StopTime:结束时间");
            string[] head = { "员工号", "培训名称", "学时", "开始时间", "结束时间" };
            string[] first = { "oi01", "first aid", "2", "2024-05-01", "2024-05-01" }, second = { "oi01", "fire drill", "3.5", "2024-05-02", "2024-05-03" };
            OfflineImport Import(string path) => new OfflineImport("Test.OfflineTrain", "oi01", "OI", "OI", C, "admin", "list") { OpenFilePath = path };

            // The last row starts on 9 May and stops on 8 May. That single bad row yields one
            // error and keeps the two valid rows from being saved.
            var rejected = Import(Sheet(head, first, second, new[] { "oi01", "backwards", "1", "2024-05-09", "2024-05-08" }));
            Assert.False(rejected.BeginWorkSynchronization());
            Assert.Equal("起始时间不得早于结束时间", Assert.Single(rejected.Errors).ShowMessage);
            Assert.Empty(Offline.Search<OfflineModel>(C, IsSearchUsername: true, Username: "oi01"));

            Assert.True(Import(Sheet(head, first, second)).BeginWorkSynchronization());
            var saved = Offline.Search<OfflineModel>(C, IsSearchUsername: true, Username: "oi01").OrderBy(o => o.StartTime).ToList();
            Assert.Equal(new[] { "first aid", "fire drill" }, saved.Select(o => o.OfflineTrainName));
            // "3.5" is read as a decimal class hour and the stop date as 3 May. The creator
            // "admin" comes from the constructor argument, and DelSign starts at 0.
            Assert.Equal((3.5m, new DateTime(2024, 5, 3), "admin", 0), (saved[1].ClassHour, saved[1].StopTime, saved[1].Creator, saved[1].DelSign));
        }

        [Fact]
        public void ImportsMadeWithTheShortConstructorSaveTheirRows()
        {
            Form("Test.OfflineShort", "Username:员工号", "OfflineTrainName:培训名称", "ClassHour:学时", "StartTime:开始时间", "StopTime:结束时间");
            // The short constructor takes no token, so CustomerToken is set as a property before
            // the import runs.
            Assert.True(new OfflineImport("Test.OfflineShort", "os01", "OS", "OS") { CustomerToken = C, OpenFilePath = Sheet(new[] { "员工号", "培训名称", "学时", "开始时间", "结束时间" }, new[] { "os01", "crane", "2", "2024-05-01", "2024-05-01" }) }.BeginWorkSynchronization());
            Assert.Equal("crane", Offline.Search<OfflineModel>(C, IsSearchUsername: true, Username: "os01").Single().OfflineTrainName);

            Form("Test.CompetitionShort", "Username:员工号", "MatchName:竞赛名称");
            // The competition importer checks usernames against the people records, so pc02 must
            // exist first.
            NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "pc02", Name = "Racer", Company = "CPS", RegTime = DateTime.Now });
            Assert.True(new CompetitionImport("Test.CompetitionShort", "admin", "CPS", "CPS") { CustomerToken = C, OpenFilePath = Sheet(new[] { "员工号", "竞赛名称" }, new[] { "pc02", "Welding" }) }.BeginWorkSynchronization());
            Assert.Equal("Welding", TrainCompetition.Search<CompetitionModel>(C, Username: "pc02").Single().MatchName);
        }

        [Fact]
        public void CompetitionImportSavesTheRowsOnlyWhenEveryoneIsKnown()
        {
            Form("Test.TrainCompetition", "Username:员工号", "MatchName:竞赛名称", "MatchTime:竞赛时间", "Result:成绩");
            NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "pc01", Name = "Racer", Company = "CPI", RegTime = DateTime.Now });
            string[] head = { "员工号", "竞赛名称", "竞赛时间", "成绩" };
            string[] first = { "pc01", "Welding", "2024-03-01", "first prize" }, second = { "pc01", "Lathe", "2024-06-01", "third prize" };
            CompetitionImport Import(string path) => new CompetitionImport("Test.TrainCompetition", "admin", "CPI", "CPI", C, "admin", "list") { OpenFilePath = path };

            // "nobody" is not a known person. The single error names it, and the valid pc01 rows
            // are not saved either.
            var rejected = Import(Sheet(head, first, second, new[] { "nobody", "Welding", "2024-03-01", "" }));
            Assert.False(rejected.BeginWorkSynchronization());
            Assert.Equal("系统中不存在用户名nobody的人员", Assert.Single(rejected.Errors).ShowMessage);
            Assert.Empty(TrainCompetition.Search<CompetitionModel>(C, Username: "pc01"));

            Assert.True(Import(Sheet(head, first, second)).BeginWorkSynchronization());
            var saved = TrainCompetition.Search<CompetitionModel>(C, Username: "pc01").OrderBy(c => c.MatchTime).ToList();
            Assert.Equal(new[] { "first prize", "third prize" }, saved.Select(c => c.Result));
            // Creator "admin" comes from the constructor, and the date text "2024-06-01" is read
            // into MatchTime.
            Assert.Equal(("Lathe", new DateTime(2024, 6, 1), "admin"), (saved[1].MatchName, saved[1].MatchTime, saved[1].Creator));
        }
    }
}
