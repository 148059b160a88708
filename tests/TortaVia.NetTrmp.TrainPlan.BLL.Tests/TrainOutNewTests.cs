/*
 * Tests for outside-training applications, their results and their programmes. They cover search,
 * statistics, delete and an Excel export whose rows depend on audit state and the searchOut flag.
 * They also cover publishing finished trips and approved programmes to message queues, and mailing
 * finance users through an SMTP loopback server. The Apply and Programme helpers save a fresh row
 * each time. Each test uses its own company ID so its counts aren't mixed with other tests' rows.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using NPOI.SS.UserModel;
using TortaVia.MessageQueue;
using TortaVia.MessageQueue.RabbitMessageQueue;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainOutNew;
using TortaVia.NetTrmp40.BLL.MessageQueue;
using TortaVia.Stubs.SmtpLoopback;
using Xunit;
using OutModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutNew;
using ResultModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutResultNew;
using N = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class TrainOutNewTests
    {
        private const string C = EnvironmentFixture.Customer;

        /// <summary>
        /// Saves an application for 2024-03-01 to 03-05 with the given company, training type and
        /// audit state, and returns it.
        /// </summary>
        private static OutModel Apply(string company, int type, int audit)
        {
            var m = new OutModel { TrainOutId = Guid.NewGuid(), Username = "outuser", CompanyId = company, ProjName = "Trip " + company, BeginTime = new DateTime(2024, 3, 1), EndTime = new DateTime(2024, 3, 5), CostBudgeting = 800, OutTrainType = type, UserType = "管理", AuditState = audit, Creator = "outuser", AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(TrainOutNew.TrainOutNew.Add(C, m));
            return m;
        }

        [Fact]
        public void ApplicationsAreSearchedCountedAndDeleted()
        {
            // a has audit state 1 and b has audit state 0; both belong to company TON1.
            var a = Apply("TON1", 0, 1);
            var b = Apply("TON1", 1, 0);
            Assert.Equal(2, TrainOutNew.TrainOutNew.Search<OutModel>(C, CompanyId: "TON1", DelSign: 0).Count);
            Assert.Equal(a.TrainOutId, TrainOutNew.TrainOutNew.GetModel(C, a.TrainOutId).TrainOutId);
            var stats = TrainOutNew.TrainOutNew.GetStatisticsList(C, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), "管理");
            // At least two rows, because other tests also add March 2024 applications with user
            // type 管理.
            Assert.True(stats.Rows.Count >= 2);
            Assert.True(TrainOutNew.TrainOutNew.Delete(C, b.TrainOutId));
            // After deletion, the list built from both IDs holds only a.
            Assert.Single(TrainOutNew.TrainOutNew.GetTrainOutList(C, new[] { a.TrainOutId, b.TrainOutId }).Rows);
        }

        [Fact]
        public void ExportListsOnlyPassedApplicationsUnlessFromTheMainList()
        {
            Apply("TON2", 0, 1);
            Apply("TON2", 0, 0);
            // Exports company TON2 and returns LastRowNum. That index is zero-based, so under one
            // header row it equals the number of data rows. The first data row's column 10 must
            // read 未结业.
            Func<bool, int> rows = searchOut =>
            {
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
                Assert.True(new ExportTrainOut { CustomerToken = C, CompanyId = "TON2", searchOut = searchOut, SaveFilePath = path }.BeginWorkSynchronization());
                using (var s = File.OpenRead(path))
                {
                    var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                    Assert.Equal("未结业", sheet.GetRow(1).GetCell(10).StringCellValue);
                    return sheet.LastRowNum;
                }
            };
            // Without searchOut only the application with audit state 1 is listed. With searchOut
            // both are listed.
            Assert.Equal(1, rows(false));
            Assert.Equal(2, rows(true));
        }

        [Fact]
        public void FinishedTripIsPublishedToThePlatformQueue()
        {
            // LinkId 777 is expected back as ProjectCompany.
            NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "TON3", Name = "Out Co", Parent = "0", State = 1, LinkId = "777" });
            NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "outuser", Name = "Out User", RegTime = DateTime.Now });
            // Training type 1 is the case that yields the tag 同类装置外出.
            var trip = Apply("TON3", 1, 1);
            // Passed result with 16 hours. Its ID, not the trip's, is the ProjectId the consumer
            // matches.
            var result = new ResultModel { TrainOutResultId = Guid.NewGuid(), TrainOutId = trip.TrainOutId, AuditState = 1, AddTime = DateTime.Now, EndTime = trip.EndTime, CountClassHour = 16, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(TrainOutResultNew.Add(C, result));

            DataHoldler<SyncMessage> got = null;
            var done = new ManualResetEventSlim();
            new RabbitMessageQueue(NetTrmpEnvironment.Setting.Connection.NetTrmp40.MessageQueue, ex => { }).SetCustomer(new CustomerSetting<DataHoldler<SyncMessage>>
            {
                CustomerQueueId = "test-trainout-" + Guid.NewGuid().ToString("N"), TempCustomer = true, RouteKey = "*", ExchangeType = ExchangeTypeEnum.Topic,
                MessageTypeId = "TortaVia.NetTrmp.DataCenter.Model.Archives.SyncMessage",
                Action = (key, msg) => { if (msg.Data.ProjectId == result.TrainOutResultId) { got = msg; done.Set(); } return true; }
            });
            // The publisher is registered before Add, so the Add sends the message.
            var publisher = new TrainOutResultNew.SendTrainOutMessage40();
            publisher.OnApplicationInit();
            publisher.Add(C, result);

            Assert.True(done.Wait(10000));
            Assert.Equal("OutTrain", got.Data.ProjectType);
            Assert.Equal("同类装置外出", got.Data.TagName);
            Assert.Equal(777, got.Data.ProjectCompany);
            Assert.Equal("Out User", got.Data.OrganizerName);
            // The single student entry carries the result's 16 hours.
            Assert.Equal(16m, Assert.Single(got.Data.Students).Hours);
        }

        [Fact]
        public void FinishedTripIsMailedToTheFinanceUsersOfTheSettings()
        {
            if (NetTrmp.Common.BLL.People.GetModel("outuser") == null) NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "outuser", Name = "Out User", RegTime = DateTime.Now });
            // Finance user with an e-mail address; the test expects a mail sent to that address.
            NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "finance", Name = "Finance", Email = "finance@test.local", RegTime = DateTime.Now });
            var trip = Apply("TON5", 1, 1);
            // The loopback server listens on the configured SMTP port and keeps every mail sent to
            // it.
            using (var server = new SmtpLoopbackServer(int.Parse(NetTrmpEnvironment.Setting.Connection.EmailUrlSetting.Setting["Smtp:Port"])))
            {
                new TrainOutResultNew().SendEmail(trip.TrainOutId, C);
                string data = server.Mails.First(m => m.To.Contains("finance@test.local")).Data;
                // Everything after the first "base64" marker in the mail data is decoded as the
                // body.
                Assert.Contains("LoginNoPass.aspx?type=audit\"", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(data.Substring(data.IndexOf("base64") + 6)))); // the link names no user
            }
        }

        /// <summary>
        /// Saves a programme for company TON4 with the given audit state; the place is Shanghai.
        /// </summary>
        private static N.TrainOutProgramme Programme(int auditState)
        {
            var p = new N.TrainOutProgramme { ProgrammeId = Guid.NewGuid(), PlanDetailId = Guid.NewGuid(), Company = "TON4", PlanTime = "3月", PeopleCount = 2, Place = "Shanghai", Content = "Visit", CostBudgeting = 2000, AuditState = auditState, Creator = "outuser", AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(TrainOutProgramme.Add(C, p));
            return p;
        }

        [Fact]
        public void ProgrammeKeepsItsPeopleAndCostsAndASaveReplacesThemWhole()
        {
            var p = Programme(0);
            N.TrainOuUserInfo User(string name) => new N.TrainOuUserInfo { Username = name, CompanyId = "TON4", JobTitle = "Engineer", ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            N.TrainOutCostNew Cost(decimal cost) => new N.TrainOutCostNew { CostTypeId = Guid.NewGuid(), Cost = cost };
            // Costs are searched by TrainOutEmpInfoId set to the programme ID: 600 + 400 = 1000.
            Assert.True(TrainOutProgramme.SaveUserCostData(C, p, new[] { User("pu1"), User("pu2") }.ToList(), new[] { Cost(600), Cost(400) }.ToList()));
            Assert.Equal(new[] { "pu1", "pu2" }, TrainOuUserInfo.Search<N.TrainOuUserInfo>(C, ProgrammeId: p.ProgrammeId).Select(u => u.Username).OrderBy(x => x));
            Assert.Equal(1000m, TrainOutCostNew.Search<N.TrainOutCostNew>(C, TrainOutEmpInfoId: p.ProgrammeId).Sum(c => c.Cost));

            // A second save replaces both lists: only pu3 and a single 250 cost remain.
            Assert.True(TrainOutProgramme.SaveUserCostData(C, p, new[] { User("pu3") }.ToList(), new[] { Cost(250) }.ToList()));
            Assert.Equal("pu3", TrainOuUserInfo.Search<N.TrainOuUserInfo>(C, ProgrammeId: p.ProgrammeId).Single().Username);
            Assert.Equal(250m, TrainOutCostNew.Search<N.TrainOutCostNew>(C, TrainOutEmpInfoId: p.ProgrammeId).Single().Cost);
            // a save with nobody left still replaces the people and the costs
            Assert.True(TrainOutProgramme.SaveUserCostData(C, p, new N.TrainOuUserInfo[0].ToList(), new[] { Cost(90) }.ToList()));
            Assert.Empty(TrainOuUserInfo.Search<N.TrainOuUserInfo>(C, ProgrammeId: p.ProgrammeId));
            Assert.Equal(90m, TrainOutCostNew.Search<N.TrainOutCostNew>(C, TrainOutEmpInfoId: p.ProgrammeId).Single().Cost);
            // The saves leave the programme's own fields, such as Place, unchanged.
            Assert.Equal("Shanghai", TrainOutProgramme.GetModel(C, p.ProgrammeId).Place);
            Assert.True(TrainOutProgramme.Delete(C, p.ProgrammeId));
            Assert.Null(TrainOutProgramme.GetModel(C, p.ProgrammeId));
        }

        [Fact]
        public void ApprovedProgrammeIsPublishedUnderItsCustomerAndResult()
        {
            string company = EnvironmentFixture.DemoCompany();
            var p = Programme(1);
            var done = new ManualResetEventSlim();
            // Subscribes on the environment queue with route key "demo.Pass", and signals only for
            // this programme with the expected place.
            NetTrmpEnvironment.MessageQueue.SetCustomer(new CustomerSetting<N.TrainOutProgramme>
            { MessageTypeId = N.TrainOutProgramme.MessageTypeId, TempCustomer = true, ExchangeType = ExchangeTypeEnum.Topic, RouteKey = "demo.Pass", Action = (key, msg) => { if (msg.ProgrammeId == p.ProgrammeId && msg.Place == "Shanghai") done.Set(); return true; } });
            // Completing the audit under the demo company should publish the approved programme on
            // that route key.
            new TrainOutProgramme().OnAuditCompleted(p.ProgrammeId, Guid.Empty, company);
            Assert.True(done.Wait(10000));
        }
    }
}
