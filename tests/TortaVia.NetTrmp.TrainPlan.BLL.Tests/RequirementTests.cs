/*
 * Exercises the requirement BLL classes with customer C. It covers insert, update, delete and
 * company-scoped search for textbook, job, skill-level, company-class, outside-training and
 * job-certificate requests, the textbook and special-operation Excel exports, cache reads after
 * updates, and the messages published when an approval completes. Company searches given a parent
 * code such as "JAC" match sub-units like "JAC:1", and each test uses its own codes and years.
 * Exports run synchronously into temp files, which are then reopened with NPOI and read cell by
 * cell. Published subscribes a temporary queue before triggering an approval and blocks until a
 * matching message arrives.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using TortaVia.MessageQueue;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TortaVia.NetTrmp.TrainPlan.BLL.Requirement;
using TortaVia.NetTrmp.TrainPlan.BLL.Requirement.Export;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.Requirement;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// Shares the "environment" collection, so these tests do not run in parallel with the other
    /// classes in it.
    /// </summary>
    [Collection("environment")]
    public class RequirementTests
    {
        private const string C = EnvironmentFixture.Customer;

        /// <summary>
        /// Textbook request for year 2031 with Popularize 0. Its auditState decides whether the
        /// export takes it.
        /// </summary>
        private static M.RequireTextbookDevelopment Textbook(string company, string name, int auditState) => new M.RequireTextbookDevelopment
        {
            ID = Guid.NewGuid(), Company = company, CompanyName = "Plant", TextbookName = name, Content = "Basics", YearInfo = 2031,
            Popularize = 0, AuditState = auditState, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid()
        };

        [Fact]
        public void ApprovedTextbooksAreFilledIntoTheTemplate()
        {
            // Both the template and the output are fresh temp files, so runs never collide.
            string template = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx"), path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            var book = new XSSFWorkbook();
            // The title cell holds a {0} placeholder that the export fills with the year, giving
            // "2031年…" below.
            book.CreateSheet("教材").CreateRow(0).CreateCell(0).SetCellValue("{0}年教材开发需求");
            using (var s = File.Create(template)) book.Write(s);
            Assert.True(RequireTextbookDevelopment.Add(C, Textbook("TB1", "Pump handbook", 1)));
            // The draft has state 0 and must not appear in the export.
            Assert.True(RequireTextbookDevelopment.Add(C, Textbook("TB1", "Draft", 0)));

            // The company and year select the rows. The template path is read and the save path
            // written.
            var export = new TextbookExports { CustomerToken = C, companyID = "TB1", year = 2031, planType = 1, TempleteFilePath = template, SaveFilePath = path };
            Assert.True(export.BeginWorkSynchronization());

            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                Assert.Equal("2031年教材开发需求", sheet.GetRow(0).GetCell(0).StringCellValue);
                // LastRowNum is zero-based, so row 3 is the only data row; the draft added none.
                Assert.Equal(3, sheet.LastRowNum);
                Assert.Equal("Pump handbook", sheet.GetRow(3).GetCell(2).StringCellValue);
                Assert.Equal("是", sheet.GetRow(3).GetCell(8).StringCellValue);
            }
        }

        [Fact]
        public void TextbookIsFoundAndDeletedOnlyWithinItsCompany()
        {
            var t = Textbook("TB2", "Valve guide", 0);
            Assert.True(RequireTextbookDevelopment.Add(C, t));
            // Exists finds the row when no company is given, and not when scoped to another
            // company.
            Assert.True(RequireTextbookDevelopment.Exists(C, t.ID));
            Assert.False(RequireTextbookDevelopment.Exists(C, t.ID, "TB3"));
            // SrchText matches part of the name: "Valve" hits "Valve guide", while "Pump" finds
            // nothing under TB2.
            Assert.Single(RequireTextbookDevelopment.Search<M.RequireTextbookDevelopment>(C, Company: "TB2", SrchText: "Valve"));
            Assert.Empty(RequireTextbookDevelopment.Search<M.RequireTextbookDevelopment>(C, Company: "TB2", SrchText: "Pump"));
            // Deleting under the wrong company returns false and leaves the row, which the next
            // call then removes.
            Assert.False(RequireTextbookDevelopment.Delete(C, t.ID, "TB3"));
            Assert.True(RequireTextbookDevelopment.Delete(C, t.ID, "TB2"));
            Assert.Null(RequireTextbookDevelopment.GetModel(C, t.ID));
        }

        [Fact]
        public void SpecialOperationBudgetCountsApprovedRequestsPerUnit()
        {
            // Two sub-units of SPX are inserted directly. Substring(4) of "SPX:1" gives "1", so
            // the names "Unit 1" and "Unit 2" become the budget's unit columns.
            foreach (var unit in new[] { "SPX:1", "SPX:2" })
                TortaVia.NetTrmp.Common.DBUtility.SqlHelper.ExecuteNonQuery("insert into Company(ID,Name,Parent,State) values (@id,@name,'SPX',1)", new[] { new SqlParameter("@id", unit), new SqlParameter("@name", "Unit " + unit.Substring(4)) });
            var op = new M.RequireSpecialOperation { ID = Guid.NewGuid(), Name = "Welding", Year = 2031, OrderNum = 1 };
            Assert.True(RequireSpecialOperation.Add(C, op));
            Guid arc = Guid.NewGuid(), gas = Guid.NewGuid();
            RequireSpecialProject.Add(C, new M.RequireSpecialProject { ID = arc, OperationID = op.ID, Name = "Arc", Category = "New", Price = 100m, OrderNum = 1 });
            RequireSpecialProject.Add(C, new M.RequireSpecialProject { ID = gas, OperationID = op.ID, Name = "Gas", Category = "New", Price = 50m, OrderNum = 2 });
            // Creates a special-operation request for a unit in 2031; auditState 1 counts in the
            // budget and 0 does not.
            Guid Request(string unit, int auditState)
            {
                var a = new M.RequireSpecialApplication { ID = Guid.NewGuid(), Company = unit, Year = 2031, AuditState = auditState, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
                Assert.True(RequireSpecialApplication.Add(C, a));
                return a.ID;
            }
            void People(Guid request, Guid project, int num) => Assert.True(RequireSpecialPeople.Add(C, new M.RequireSpecialPeople { ID = Guid.NewGuid(), ApplD = request, OperationID = op.ID, ProjectID = project, Category = "New", Num = num }));
            // Two approved requests, one per unit, and a draft from SPX:2.
            Guid r1 = Request("SPX:1", 1), r2 = Request("SPX:2", 1), draft = Request("SPX:2", 0);
            // Arc gets 3 from unit 1, 2 from unit 2 and 7 from the draft; Gas gets 4 from unit 2.
            People(r1, arc, 3); People(r2, arc, 2); People(draft, arc, 7); People(r2, gas, 4);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");

            // This export is given no template path; it builds the sheet for company SPX alone.
            Assert.True(new SpecialExport { CustomerToken = C, year = 2031, Company = "SPX", SaveFilePath = path }.BeginWorkSynchronization());

            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                // Reads the first nine cells of a row as text, with empty cells as "".
                string[] Row(int i) => Enumerable.Range(0, 9).Select(c => sheet.GetRow(i).GetCell(c)?.ToString() ?? "").ToArray();
                Assert.Equal(new[] { "序号", "特种作业名称", "操作项目", "类别", "Unit 1", "Unit 2", "合计", "单价", "总预算" }, Row(0));
                // Arc: 3 + 2 = 5 people at 100 gives 500; the draft's 7 is left out.
                Assert.Equal(new[] { "1", "Welding", "Arc", "New", "3", "2", "5", "100", "500" }, Row(1));
                // Gas: unit 1 asked for none, so it shows 0; 0 + 4 = 4 at 50 gives 200.
                Assert.Equal(new[] { "1", "Welding", "Gas", "New", "0", "4", "4", "50", "200" }, Row(2));
                Assert.Equal(2, sheet.NumMergedRegions);
            }
        }

        [Fact]
        public void SpecialOperationWithoutProjectsTakesNoRowInTheBudget()
        {
            // Blasting is ordered first but has no projects.
            var empty = new M.RequireSpecialOperation { ID = Guid.NewGuid(), Name = "Blasting", Year = 2034, OrderNum = 1 };
            var op = new M.RequireSpecialOperation { ID = Guid.NewGuid(), Name = "Welding", Year = 2034, OrderNum = 2 };
            Assert.True(RequireSpecialOperation.Add(C, empty) && RequireSpecialOperation.Add(C, op));
            foreach (var (name, order) in new[] { ("Arc", 1), ("Gas", 2) })
                Assert.True(RequireSpecialProject.Add(C, new M.RequireSpecialProject { ID = Guid.NewGuid(), OperationID = op.ID, Name = name, Category = "New", Price = 10m, OrderNum = order }));
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");

            // No requests exist for SPY, yet the operation's project rows are still written.
            Assert.True(new SpecialExport { CustomerToken = C, year = 2034, Company = "SPY", SaveFilePath = path }.BeginWorkSynchronization());

            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                // Row 1 is Welding rather than Blasting, so the operation without projects took no
                // row.
                Assert.Equal("Welding", sheet.GetRow(1).GetCell(1).ToString());
                var merged = sheet.GetMergedRegion(0);
                // Welding's two project rows, 1 and 2, form the first merged region.
                Assert.Equal((1, 2), (merged.FirstRow, merged.LastRow));
            }
        }

        [Fact]
        public void SpecialProjectsAreMaintainedPerOperation()
        {
            // The operation id is never inserted itself; the projects are grouped by it alone.
            Guid operation = Guid.NewGuid();
            var welding = new M.RequireSpecialProject { ID = Guid.NewGuid(), OperationID = operation, Name = "Arc welding", Category = "New", Price = 120m, OrderNum = 1 };
            Assert.True(RequireSpecialProject.Add(C, welding));
            // This project is left without an OrderNum.
            Assert.True(RequireSpecialProject.Add(C, new M.RequireSpecialProject { ID = Guid.NewGuid(), OperationID = operation, Name = "Gas cutting", Category = "New", Price = 80m }));
            Assert.True(RequireSpecialProject.Exists(C, welding.ID));

            Assert.Equal(2, RequireSpecialProject.Search<M.RequireSpecialProject>(C, OperationID: operation, DelSign: 0).Length);
            // Name is a LIKE pattern, so "Arc%" matches only "Arc welding".
            Assert.Equal(welding.ID, RequireSpecialProject.Search<M.RequireSpecialProject>(C, OperationID: operation, IsSearchName: true, Name: "Arc%").Single().ID);
            // With IsSearchOrderNum, only the project whose OrderNum was never set comes back.
            Assert.Equal("Gas cutting", RequireSpecialProject.Search<M.RequireSpecialProject>(C, OperationID: operation, IsSearchOrderNum: true).Single().Name);

            welding.Price = 150m;
            Assert.True(RequireSpecialProject.Update(C, welding));
            Assert.Equal(150m, RequireSpecialProject.GetModel(C, welding.ID).Price);
            Assert.True(RequireSpecialProject.Delete(C, welding.ID));
            Assert.False(RequireSpecialProject.Exists(C, welding.ID));
        }
            [Fact]
        public void JobApplicationsAndTheirEquipmentStaffAreKeptWithinTheCompany()
        {
            // The application is for year 2053 with state 0; only the company code differs between
            // the two made here.
            M.JobApplication Application(string company) => new M.JobApplication { ID = Guid.NewGuid(), Company = company, CompanyName = "Plant", ProjectType = "Operation", AuditState = 0, Creator = "ja01", AddDate = DateTime.Now, Year = 2053,
                ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root/>" };
            M.JobApplication sub = Application("JAC:1"), other = Application("JAX");
            Assert.True(JobApplication.Add(C, sub));
            Assert.True(JobApplication.Add(C, other));
            // Searching the parent JAC finds the JAC:1 application but not the JAX one, which only
            // shares a prefix.
            Assert.Equal(sub.ID, JobApplication.Search<M.JobApplication>(C, Company: "JAC", IsSearchYear: true, Year: 2053).Single().ID);
            foreach (var (equip, num) in new[] { ("Crane", 3), ("Boiler", 2) })
                Assert.True(JobPeople.Add(C, new M.JobPeople { ID = Guid.NewGuid(), AppID = sub.ID, EquipName = equip, Num = num, Content = "licence", Company = "JAC:1", ProjectType = "Operation" }));
            // 3 cranes + 2 boilers = 5 people.
            Assert.Equal(5, JobPeople.Search<M.JobPeople>(C, AppID: sub.ID, Company: "JAC").Sum(p => p.Num));

            sub.AuditState = 1;
            Assert.True(JobApplication.Update(C, sub));
            Assert.Equal(1, JobApplication.GetModel(C, sub.ID).AuditState);
            Assert.True(JobApplication.Delete(C, sub.ID));
            Assert.False(JobApplication.Exists(C, sub.ID));
        }

        [Fact]
        public void JobProjectsAreMaintained()
        {
            var crane = new M.RequireJobProject { ID = Guid.NewGuid(), Name = "Crane operation", Creator = "jp01", AddDate = DateTime.Now, Year = 2053 };
            Assert.True(RequireJobProject.Add(C, crane));
            Assert.True(RequireJobProject.Add(C, new M.RequireJobProject { ID = Guid.NewGuid(), Name = "Boiler operation", Creator = "jp01", AddDate = DateTime.Now, Year = 2053 }));
            // "% operation" is a LIKE pattern that matches both names ending in " operation".
            Assert.Equal(2, RequireJobProject.Search<M.RequireJobProject>(C, Name: "% operation", IsSearchYear: true, Year: 2053).Length);
            crane.Name = "Tower crane operation";
            Assert.True(RequireJobProject.Update(C, crane));
            Assert.Equal("Tower crane operation", RequireJobProject.GetModel(C, crane.ID).Name);
            Assert.True(RequireJobProject.Delete(C, crane.ID));
            Assert.False(RequireJobProject.Exists(C, crane.ID));
        }

        /// <summary>
        /// Skill-level request for 2053. On approval its work type becomes part of the routing key.
        /// </summary>
        private static M.RequireSkillLevel SkillLevel(string company, string workType, int auditState) => new M.RequireSkillLevel { ID = Guid.NewGuid(), Company = company, CompanyName = "Plant", WorkType = workType,
            AuditState = auditState, Creator = "sl01", AddDate = DateTime.Now, Year = 2053, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root/>" };

        [Fact]
        public void SkillLevelRequestsAndTheirHeadcountsAreKept()
        {
            var welder = SkillLevel("SLC:1", "Welder", 0);
            Assert.True(RequireSkillLevel.Add(C, welder));
            Assert.True(RequireSkillLevel.Add(C, SkillLevel("SLC:2", "Fitter", 0)));
            // Company SLC finds the requests of both sub-units, SLC:1 and SLC:2. The work types
            // are sorted before comparing.
            Assert.Equal(new[] { "Fitter", "Welder" }, RequireSkillLevel.Search<M.RequireSkillLevel>(C, Company: "SLC", Year: 2053).Select(r => r.WorkType).OrderBy(w => w));
            foreach (var (type, order) in new[] { ("Senior worker", 1), ("Technician", 2) })
                Assert.True(RequireSkillPeople.Add(C, new M.RequireSkillPeople { ID = Guid.NewGuid(), SkillID = welder.ID, Type = type, Num = 4, OrderNum = order }));
            Assert.Equal(new[] { "Senior worker", "Technician" }, RequireSkillPeople.Search<M.RequireSkillPeople>(C, SkillID: welder.ID).OrderBy(p => p.OrderNum).Select(p => p.Type));
            // GetWorkType returns a table whose Type column includes the types just added.
            Assert.Contains("Technician", RequireSkillPeople.GetWorkType(C).AsEnumerable().Select(r => r.Field<string>("Type")));

            welder.AuditState = 1;
            Assert.True(RequireSkillLevel.Update(C, welder));
            Assert.Equal(1, RequireSkillLevel.GetModel(C, welder.ID).AuditState);
            Assert.True(RequireSkillLevel.Delete(C, welder.ID));
            Assert.False(RequireSkillLevel.Exists(C, welder.ID));
        }

        [Fact]
        public void CompanyClassRequestsAreKeptWithinTheCompany()
        {
            M.RequireCompanyClass Request(string company) => new M.RequireCompanyClass { ID = Guid.NewGuid(), ProjectName = "Forklift class", YearInfo = 2053, Company = company, TrainNum = 20, TrainObject = "Drivers",
                AuditState = 0, Creator = "cc01", AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root/>", TargetCompany = "CCT" };
            M.RequireCompanyClass mine = Request("CCC:1");
            Assert.True(RequireCompanyClass.Add(C, mine));
            Assert.True(RequireCompanyClass.Add(C, Request("CCX")));
            // CCX is not under CCC, so there is one match.
            Assert.Equal(mine.ID, RequireCompanyClass.Search<M.RequireCompanyClass>(C, YearInfo: 2053, Company: "CCC").Single().ID);
            mine.TrainNum = 25;
            Assert.True(RequireCompanyClass.Update(C, mine));
            Assert.Equal(25, RequireCompanyClass.GetModel(C, mine.ID).TrainNum);
            Assert.True(RequireCompanyClass.Delete(C, mine.ID));
            Assert.False(RequireCompanyClass.Exists(C, mine.ID));
        }

        [Fact]
        public void UpdatedRequestsAreNotServedStaleFromTheCache()
        {
            var request = new M.RequireCompanyClass { ID = Guid.NewGuid(), ProjectName = "Forklift class", YearInfo = 2053, Company = "CCS", TrainNum = 20, AuditState = 0, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(RequireCompanyClass.Add(C, request));
            // This first read goes through the cache, so the read after Update must give 25, not
            // the cached 20.
            Assert.Equal(20, RequireCompanyClass.GetModelByCache(C, request.ID).TrainNum);
            request.TrainNum = 25;
            Assert.True(RequireCompanyClass.Update(C, request));
            Assert.Equal(25, RequireCompanyClass.GetModelByCache(C, request.ID).TrainNum);

            var application = new M.JobApplication { ID = Guid.NewGuid(), Company = "JAS", ProjectType = "Operation", AuditState = 0, AddDate = DateTime.Now, Year = 2053, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(JobApplication.Add(C, application));
            // The same check for job applications: the state read through the cache must follow
            // the update from 0 to 1.
            Assert.Equal(0, JobApplication.GetModelByCache(C, application.ID).AuditState);
            application.AuditState = 1;
            Assert.True(JobApplication.Update(C, application));
            Assert.Equal(1, JobApplication.GetModelByCache(C, application.ID).AuditState);
        }

        [Fact]
        public void OutsideTrainingRequestsAreKeptWithinTheCompany()
        {
            M.DeliveryTrain Request(string company) => new M.DeliveryTrain { ID = Guid.NewGuid(), YearInfo = 2053, ProjectName = "Audit course", Company = company, TrainNum = 2, Join = "Yes", TrainType = "Outside",
                Cost = 1200.5m, AuditState = 0, Creator = "dt01", AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            M.DeliveryTrain mine = Request("DTC:1");
            Assert.True(DeliveryTrain.Add(C, mine));
            Assert.True(DeliveryTrain.Add(C, Request("DTX")));
            // Only DTC:1 falls under DTC; its cost comes back as 1200.5.
            Assert.Equal(1200.5m, DeliveryTrain.Search<M.DeliveryTrain>(C, CompanyId: "DTC", YearInfo: 2053).Single().Cost);
            mine.Cost = 900m;
            Assert.True(DeliveryTrain.Update(C, mine));
            Assert.Equal(900m, DeliveryTrain.GetModel(C, mine.ID).Cost);
            Assert.True(DeliveryTrain.Delete(C, mine.ID));
            // After Delete, the cached read returns null as well.
            Assert.Null(DeliveryTrain.GetModelByCache(C, mine.ID));
        }

        [Fact]
        public void JobCertificateRequestsAreKeptWithinTheCompany()
        {
            M.JobCertificate Request(string company) => new M.JobCertificate { ID = Guid.NewGuid(), YearInfo = 2053, Company = company, DeviceName = "Boiler", GetCardNum = 3, ReCardNum = 1, AuditState = 0,
                Creator = "jc01", AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            M.JobCertificate mine = Request("JCC:1");
            Assert.True(JobCertificate.Add(C, mine));
            Assert.True(JobCertificate.Add(C, Request("JCX")));
            Assert.Equal(mine.ID, JobCertificate.Search<M.JobCertificate>(C, YearInfo: 2053, CompanyId: "JCC").Single().ID);
            mine.GetCardNum = 5;
            Assert.True(JobCertificate.Update(C, mine));
            // GetModel with a year and the parent code JCC still finds the JCC:1 row.
            Assert.Equal(5, JobCertificate.GetModel(C, mine.ID, 2053, "JCC").GetCardNum);
            Assert.True(JobCertificate.Delete(C, mine.ID));
            // The overload with only an id returns null once the row is deleted.
            Assert.Null(JobCertificate.GetModel(C, mine.ID));
        }

        /// <summary>Runs <paramref name="complete"/> and returns the routing key and message of type <paramref name="typeId"/> that <paramref name="accept"/> picks.</summary>
        private static (string key, T message) Published<T>(string typeId, ExchangeTypeEnum exchange, Func<T, bool> accept, Action complete)
        {
            (string, T) got = default;
            // The consumer's callback sets this, and the test thread waits on it.
            var done = new ManualResetEventSlim();
            // A unique queue id per call keeps the subscriptions of different tests apart.
            // RouteKey "#" takes every key, so accept alone does the filtering.
            NetTrmpEnvironment.MessageQueue.SetCustomer(new CustomerSetting<T>
            {
                CustomerQueueId = "test-require-" + Guid.NewGuid().ToString("N"), TempCustomer = true, RouteKey = "#", ExchangeType = exchange, MessageTypeId = typeId,
                Action = (key, msg) => { if (accept(msg)) { got = (key, msg); done.Set(); } return true; }
            });
            // The approval runs only after the subscription exists, so its message cannot be
            // missed.
            complete();
            // Fails if no accepted message arrives within 10 seconds.
            Assert.True(done.Wait(10000));
            return got;
        }

        [Fact]
        public void ApprovedSkillLevelRequestIsPublishedByWorkType()
        {
            // The demo company lets the audit callback find the customer.
            string company = EnvironmentFixture.DemoCompany();
            var request = SkillLevel(company, "Welder", 1);
            Assert.True(RequireSkillLevel.Add(C, request));
            var (key, message) = Published<M.RequireSkillLevel>(M.RequireSkillLevel.MessageTypeId, ExchangeTypeEnum.Topic, m => m.ID == request.ID, () => new RequireSkillLevel().OnAuditCompleted(request.ID, Guid.Empty, company));
            // For an approved request (state 1) the routing key is the work type plus ".Pass".
            Assert.Equal(("Welder.Pass", company), (key, message.Company));
        }

        [Fact]
        public void ApprovedCompanyClassRequestIsPublishedUnderTheSkillLevelType()
        {
            string company = EnvironmentFixture.DemoCompany();
            var request = new M.RequireCompanyClass { ID = Guid.NewGuid(), ProjectName = "Crane class", YearInfo = 2053, Company = company, TrainNum = 8, AuditState = 1, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(RequireCompanyClass.Add(C, request));
            // The company-class message is awaited on the skill-level type, keyed by the request
            // id plus ".Pass".
            var (key, message) = Published<M.RequireCompanyClass>(M.RequireSkillLevel.MessageTypeId, ExchangeTypeEnum.Topic, m => m.ID == request.ID, () => new RequireCompanyClass().OnAuditCompleted(request.ID, Guid.Empty, company));
            Assert.Equal((request.ID + ".Pass", "Crane class"), (key, message.ProjectName));
        }

        [Fact]
        public void ApprovedJobCertificateRequestIsPublishedUnderItsOwnType()
        {
            string company = EnvironmentFixture.DemoCompany();
            // This request carries AuditState 3 rather than an approved state.
            var request = new M.JobCertificate { ID = Guid.NewGuid(), YearInfo = 2053, Company = company, DeviceName = "Crane", GetCardNum = 2, AuditState = 3, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(JobCertificate.Add(C, request));
            var (key, message) = Published<M.JobCertificate>(M.JobCertificate.MessageTypeId, ExchangeTypeEnum.Topic, m => m.ID == request.ID, () => new JobCertificate().OnAuditCompleted(request.ID, Guid.Empty, company));
            // With state 3 the key ends in ".veto" instead of ".Pass".
            Assert.Equal((request.ID + ".veto", "Crane"), (key, message.DeviceName));
        }

        /// <summary>The cost approval looks up the skill-level request of the same id (tdTraMS_RequireSkillLevel) before it publishes.</summary>
        [Fact]
        public void ApprovedCostItemIsPublishedUnderItsOwnType()
        {
            string company = EnvironmentFixture.DemoCompany();
            var fee = new TortaVia.NetTrmp.TrainPlan.Model.Cost.CostInfo { ID = Guid.NewGuid(), ProjType = "考务费", Company = company, ApplyUsername = "rq01", Cost = 300m, AuditState = 1, RegistTime = DateTime.Today, Year = 2053 };
            Assert.True(Cost.CostInfo.Add(C, fee));
            var (key, message) = Published<TortaVia.NetTrmp.TrainPlan.Model.Cost.CostInfo>(TortaVia.NetTrmp.TrainPlan.Model.Cost.CostInfo.MessageTypeId, ExchangeTypeEnum.Topic, m => m.ID == fee.ID,
                () => new Cost.CostInfo().OnAuditCompleted(fee.ID, Guid.Empty, company));
            // The key is the fee id plus ".Pass", and the cost arrives as a nullable decimal equal
            // to 300.
            Assert.Equal((fee.ID + ".Pass", (decimal?)300m), (key, message.Cost));
        }
    }
}
