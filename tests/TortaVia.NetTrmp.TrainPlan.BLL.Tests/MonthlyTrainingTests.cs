/*
 * Tests the monthly training business layer against the shared environment and the fixture's
 * customer. The Month helper stores a 2024 monthly training record for a company, which the tests
 * use to link implementations and details. The tests cover storage and lookup of months,
 * implementations and scores; listing participants by source; the export workbook's rows and
 * not-submitted cells; score settings kept per year; and device import from the generated
 * template, with its range check and repeat rejection.
 */
using System;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining;
using TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining.Export;
using TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining.Import;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// Shares the environment fixture and runs in the same serial collection as the other
    /// environment tests.
    /// </summary>
    [Collection("environment")]
    public class MonthlyTrainingTests
    {
        private const string C = EnvironmentFixture.Customer;

        /// <summary>
        /// Saves a record with fresh ids for the given company and 2024 month, and asserts that the
        /// save succeeded before returning the record.
        /// </summary>
        private static M.MonthlyTraining Month(string company, int month)
        {
            var m = new M.MonthlyTraining { MonthlyTrainingId = Guid.NewGuid(), DeviceId = Guid.NewGuid(), DeviceName = "Cracker", PrincipalId = "p1", PrincipalName = "Li", Company = company, CompanyName = "Plant", YearInfo = 2024, MonthInfo = month, AddTime = DateTime.Now };
            Assert.True(MonthlyTraining.MonthlyTraining.Add(C, m));
            return m;
        }

        [Fact]
        public void MonthIsKeptWithItsImplementationAndScores()
        {
            var m = Month("MT1", 4);
            // Exists matches the id, the year and the month, so the same id with month 5 is not
            // found.
            Assert.True(MonthlyTraining.MonthlyTraining.Exists(C, m.MonthlyTrainingId, 2024, 4));
            Assert.False(MonthlyTraining.MonthlyTraining.Exists(C, m.MonthlyTrainingId, 2024, 5));
            var imp = new M.TrainingImplementation { ImplementationId = Guid.NewGuid(), MonthlyTrainingId = m.MonthlyTrainingId, BeginTime = new DateTime(2024, 4, 9), EndTime = new DateTime(2024, 4, 9), YearInfo = 2024, MonthInfo = 4, ParticipantsNum = 7, AuditState = 1, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(TrainingImplementation.Add(C, imp));
            // The implementation added above is found through its MonthlyTrainingId.
            Assert.Equal(7, TrainingImplementation.GetTrainingImplementation(C, m.MonthlyTrainingId, 0).ParticipantsNum);
            var score = new M.TrainingScore { ScoreId = Guid.NewGuid(), EvaluationId = Guid.NewGuid(), Content = "On time", Fraction = 5, AddTime = DateTime.Now };
            Assert.True(TrainingScore.Add(C, score));
            // A score is fetched by both its own id and its evaluation id.
            Assert.Equal(5m, TrainingScore.GetModel(C, score.ScoreId, score.EvaluationId).Fraction);
            Assert.True(MonthlyTraining.MonthlyTraining.Delete(C, m.MonthlyTrainingId));
            // After Delete, the id no longer appears in a search limited to DelSign 0.
            Assert.Empty(MonthlyTraining.MonthlyTraining.Search<M.MonthlyTraining>(C, m.MonthlyTrainingId, DelSign: 0));
        }

        [Fact]
        public void PlannedOrAllParticipantsAreListedBySource()
        {
            Guid proj = Guid.NewGuid();
            // Stores one participant with source 0 and one with source 1 under the same project.
            foreach (int source in new[] { 0, 1 })
                Assert.True(TrainingParticipants.Add(C, new M.TrainingParticipants { ParticipantsId = Guid.NewGuid(), StudentId = "s" + source, ProjId = proj, Source = source, AddTime = DateTime.Now }));
            // Source -1 returns both rows, so it applies no source filter.
            Assert.Equal(2, TrainingParticipants.Search<M.TrainingParticipants>(C, ProjId: proj, Source: -1).Count);
            Assert.Equal("s0", TrainingParticipants.Search<M.TrainingParticipants>(C, ProjId: proj, Source: 0).Single().StudentId);
            // s1 was stored with source 1, and this lookup finds nothing for it.
            Assert.Null(TrainingParticipants.GetPeopleModel(C, "s1", proj, 0, 0));
        }

        [Fact]
        public void ExportHasOneRowPerMonthInTheRange()
        {
            var m = Month("MT2", 6);
            // September lies outside the May to July export range and must not appear.
            Month("MT2", 9);
            TrainingImplementation.Add(C, new M.TrainingImplementation { ImplementationId = Guid.NewGuid(), MonthlyTrainingId = m.MonthlyTrainingId, BeginTime = new DateTime(2024, 6, 3), EndTime = new DateTime(2024, 6, 3), YearInfo = 2024, MonthInfo = 6, ParticipantsNum = 4, AuditState = 1, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() });
            TrainingDetails.Add(C, new M.TrainingDetails { TrainingId = Guid.NewGuid(), MonthlyTrainingId = m.MonthlyTrainingId, TrainingContent = "Drill", YearInfo = 2024, MonthInfo = 6, ParticipantsNum = 5, AuditState = 1, TrainingTime = DateTime.Now, BeginTime = DateTime.Now, EndTime = DateTime.Now, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() });
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            // Of the months May to July, only June has a record for MT2, so the sheet should have
            // a header at row 0 and a single data row.
            var export = new ExportMonthlyTraining { CustomerToken = C, CompanyIds = "MT2", BeginTimeYear = 2024, BeginTimeMonth = 5, EndTimeYear = 2024, EndTimeMonth = 7, SaveFilePath = path };
            Assert.True(export.BeginWorkSynchronization());
            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                Assert.Equal(1, sheet.LastRowNum);
                Assert.Equal("6", sheet.GetRow(1).GetCell(2).StringCellValue);
                // Column 10 shows the implementation's participant count of 4, not the details'
                // count of 5.
                Assert.Equal("4", sheet.GetRow(1).GetCell(10).StringCellValue);
            }
        }

        [Fact]
        public void ExportShowsAMonthWithoutApplicationOrImplementationAsNotSubmitted()
        {
            Month("MT3", 5);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            // May has only the monthly record, with no details and no implementation added.
            Assert.True(new ExportMonthlyTraining { CustomerToken = C, CompanyIds = "MT3", BeginTimeYear = 2024, BeginTimeMonth = 5, EndTimeYear = 2024, EndTimeMonth = 5, SaveFilePath = path }.BeginWorkSynchronization());
            using (var s = File.OpenRead(path))
            {
                var row = WorkbookFactory.Create(s).GetSheetAt(0).GetRow(1);
                // Both status columns show the not-submitted text when the month has nothing
                // submitted.
                Assert.Equal(("未提交", "未提交"), (row.GetCell(22).StringCellValue, row.GetCell(24).StringCellValue));
            }
        }

        [Fact]
        public void ScoreConfigurationIsKeptPerYear()
        {
            // Builds an unsaved setting with a fresh id, a fraction of 10, and switched on, for
            // the given content and year.
            M.TrainingScoreConfiguration Item(string content, int year) => new M.TrainingScoreConfiguration { ScoreConfigurationId = Guid.NewGuid(), Content = content, ScoreConfigurationType = 1, Fraction = 10, IsTurnOn = 1, YearInfo = year, Creator = "admin", AddTime = DateTime.Now };
            var first = Item("出勤", 2031);
            Assert.True(TrainingScoreConfiguration.Add(C, first));
            Assert.True(TrainingScoreConfiguration.Add(C, Item("考核", 2031)));
            Assert.True(TrainingScoreConfiguration.Add(C, Item("出勤", 2032)));
            first.Fraction = 12.5m;
            first.UpdateTime = DateTime.Now;
            // The update changes the fraction to 12.5 on the stored 2031 setting.
            Assert.True(TrainingScoreConfiguration.Update(C, first));

            // The 2032 setting with the same content stays out of the 2031 search. Sorting by
            // Content gives a fixed order for the comparison.
            Assert.Equal(new[] { ("出勤", 12.5m), ("考核", 10m) }, TrainingScoreConfiguration.Search<M.TrainingScoreConfiguration>(C, YearInfo: 2031, DelSign: 0).Select(x => (x.Content, x.Fraction)).OrderBy(x => x.Content));
            // The year is part of the match, so the 2031 setting is not found under 2032.
            Assert.False(TrainingScoreConfiguration.Exists(C, first.ScoreConfigurationId, 2032));
            // Delete also takes the year. Afterwards the setting cannot be fetched by its id.
            Assert.True(TrainingScoreConfiguration.Delete(C, first.ScoreConfigurationId, 2031));
            Assert.Null(TrainingScoreConfiguration.GetModel(C, first.ScoreConfigurationId));
        }

        [Fact]
        public void DevicesAreImportedOnlyInsideTheImportersRangeAndFoundUnderTheirCompany()
        {
            // Seeds the companies once: MTD with child MTD:01, and MTX outside MTD.
            if (NetTrmp.Common.BLL.Company.GetModel("MTD") == null)
            {
                NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "MTD", Name = "Plant MT", Parent = "0", State = 1 });
                NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "MTD:01", Name = "Unit 1", Parent = "MTD", State = 1 });
                NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "MTX", Name = "Other", Parent = "0", State = 1 });
            }
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            // Writes the template, then the Import function below fills its rows 1 and 2 with
            // device name, company ID and company name, and saves over the same file each time.
            Assert.True(new DeviceImportTemplate { SaveFilePath = path }.BeginWorkSynchronization());
            DeviceImport Import(params string[][] rows)
            {
                IWorkbook book;
                using (var s = File.OpenRead(path)) book = WorkbookFactory.Create(s);
                var sheet = book.GetSheetAt(0);
                for (int r = 0; r < 2; r++) for (int c = 0; c < 3; c++) (sheet.GetRow(r + 1) ?? sheet.CreateRow(r + 1)).CreateCell(c).SetCellValue(rows[r][c]);
                using (var s = File.Create(path)) book.Write(s);
                // The importer's range is MTD and the devices are imported for 2031.
                return new DeviceImport { CustomerToken = C, YearInfo = 2031, CurUsername = "admin", PeopleRange = "MTD", OpenFilePath = path };
            }

            var bad = Import(new[] { "Cracker", "MTD", "Plant MT" }, new[] { "Boiler", "MTX", "Other" });
            Assert.False(bad.BeginWorkSynchronization());
            // Sheet index 2 is reported as row 3, counting rows from 1. MTX lies outside MTD, so
            // Boiler is refused.
            Assert.Equal("第3行装置【Boiler】未在当前人员的管辖范围，不可导入！", Assert.Single(bad.Errors).ShowMessage);
            // The Cracker row was valid but was not saved either, so one refused row stops the
            // whole import.
            Assert.Empty(TrainingDevice.Search<M.TrainingDevice>(C, Company: "MTD", isCompany: true, YearInfo: 2031));

            Assert.True(Import(new[] { "Cracker", "MTD", "Plant MT" }, new[] { "Boiler", "MTD:01", "Unit 1" }).BeginWorkSynchronization());
            // With isCompany true, the search under MTD also returns Boiler from MTD:01.
            Assert.Equal(new[] { ("Boiler", "Unit 1"), ("Cracker", "Plant MT") }, TrainingDevice.Search<M.TrainingDevice>(C, Company: "MTD", isCompany: true, YearInfo: 2031, DelSign: 0).Select(d => (d.DeviceName, d.CompanyName)).OrderBy(d => d.DeviceName));
            // Without isCompany, the search matches only the exact company.
            Assert.Equal("Boiler", TrainingDevice.Search<M.TrainingDevice>(C, Company: "MTD:01", YearInfo: 2031).Single().DeviceName);
            var again = Import(new[] { "Cracker", "MTD", "Plant MT" }, new[] { "Boiler", "MTD:01", "Unit 1" });
            Assert.False(again.BeginWorkSynchronization());
            // Importing the same two devices again for 2031 gives two errors, one for each
            // repeated row.
            Assert.Equal(2, again.Errors.Count);
        }
    }
}
