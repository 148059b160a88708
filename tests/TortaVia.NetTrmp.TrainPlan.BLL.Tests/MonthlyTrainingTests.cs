using System;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining;
using TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining.Export;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class MonthlyTrainingTests
    {
        private const string C = EnvironmentFixture.Customer;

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
            Assert.True(MonthlyTraining.MonthlyTraining.Exists(C, m.MonthlyTrainingId, 2024, 4));
            Assert.False(MonthlyTraining.MonthlyTraining.Exists(C, m.MonthlyTrainingId, 2024, 5));
            var imp = new M.TrainingImplementation { ImplementationId = Guid.NewGuid(), MonthlyTrainingId = m.MonthlyTrainingId, BeginTime = new DateTime(2024, 4, 9), EndTime = new DateTime(2024, 4, 9), YearInfo = 2024, MonthInfo = 4, ParticipantsNum = 7, AuditState = 1, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(TrainingImplementation.Add(C, imp));
            Assert.Equal(7, TrainingImplementation.GetTrainingImplementation(C, m.MonthlyTrainingId, 0).ParticipantsNum);
            var score = new M.TrainingScore { ScoreId = Guid.NewGuid(), EvaluationId = Guid.NewGuid(), Content = "On time", Fraction = 5, AddTime = DateTime.Now };
            Assert.True(TrainingScore.Add(C, score));
            Assert.Equal(5m, TrainingScore.GetModel(C, score.ScoreId, score.EvaluationId).Fraction);
            Assert.True(MonthlyTraining.MonthlyTraining.Delete(C, m.MonthlyTrainingId));
            Assert.Empty(MonthlyTraining.MonthlyTraining.Search<M.MonthlyTraining>(C, m.MonthlyTrainingId, DelSign: 0));
        }

        [Fact]
        public void PlannedOrAllParticipantsAreListedBySource()
        {
            Guid proj = Guid.NewGuid();
            foreach (int source in new[] { 0, 1 })
                Assert.True(TrainingParticipants.Add(C, new M.TrainingParticipants { ParticipantsId = Guid.NewGuid(), StudentId = "s" + source, ProjId = proj, Source = source, AddTime = DateTime.Now }));
            Assert.Equal(2, TrainingParticipants.Search<M.TrainingParticipants>(C, ProjId: proj, Source: -1).Count);
            Assert.Equal("s0", TrainingParticipants.Search<M.TrainingParticipants>(C, ProjId: proj, Source: 0).Single().StudentId);
            Assert.Null(TrainingParticipants.GetPeopleModel(C, "s1", proj, 0, 0));
        }

        [Fact]
        public void ExportHasOneRowPerMonthInTheRange()
        {
            var m = Month("MT2", 6);
            Month("MT2", 9);
            TrainingImplementation.Add(C, new M.TrainingImplementation { ImplementationId = Guid.NewGuid(), MonthlyTrainingId = m.MonthlyTrainingId, BeginTime = new DateTime(2024, 6, 3), EndTime = new DateTime(2024, 6, 3), YearInfo = 2024, MonthInfo = 6, ParticipantsNum = 4, AuditState = 1, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() });
            TrainingDetails.Add(C, new M.TrainingDetails { TrainingId = Guid.NewGuid(), MonthlyTrainingId = m.MonthlyTrainingId, TrainingContent = "Drill", YearInfo = 2024, MonthInfo = 6, ParticipantsNum = 5, AuditState = 1, TrainingTime = DateTime.Now, BeginTime = DateTime.Now, EndTime = DateTime.Now, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() });
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            var export = new ExportMonthlyTraining { CustomerToken = C, CompanyIds = "MT2", BeginTimeYear = 2024, BeginTimeMonth = 5, EndTimeYear = 2024, EndTimeMonth = 7, SaveFilePath = path };
            Assert.True(export.BeginWorkSynchronization());
            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                Assert.Equal(1, sheet.LastRowNum);
                Assert.Equal("6", sheet.GetRow(1).GetCell(2).StringCellValue);
                Assert.Equal("4", sheet.GetRow(1).GetCell(10).StringCellValue);
            }
        }
    }
}
