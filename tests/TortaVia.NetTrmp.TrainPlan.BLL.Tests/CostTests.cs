/*
 * Exercises the cost business layer on the shared databases of customer "demo". Fee applications,
 * salaries and payee records are added, read, updated and deleted. GetCostInfo pools fees, course
 * pay, implementation costs, file fees and conversion rewards per person, from tables and lists
 * that each test builds or fetches. The two export classes write xlsx files that are read back
 * with NPOI, and the payee import reads a workbook that the test writes. Every test that stores
 * data works through person "co01" of company "CO", whom the constructor makes sure exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TortaVia.NetTrmp.TrainPlan.BLL.Cost;
using Xunit;
using CostImport = TortaVia.NetTrmp.TrainPlan.BLL.Cost.Import.People.Import;
using M = TortaVia.NetTrmp.TrainPlan.Model.Cost;
using TI = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// Joins the xUnit collection whose single EnvironmentFixture is shared by every class in it.
    /// These tests therefore run one after another on the same databases and can see each other's
    /// rows.
    /// </summary>
    [Collection("environment")]
    public class CostTests
    {
        private const string C = EnvironmentFixture.Customer;
        private readonly EnvironmentFixture env;

        public CostTests(EnvironmentFixture env)
        {
            this.env = env;
            // The fixture and its main database outlive each test instance, so the person is only
            // added when not already present. Adding it for every test would repeat the same
            // Username.
            if (NetTrmp.Common.BLL.People.GetModel("co01") == null)
                NetTrmp.Common.BLL.People.Add(new TortaVia.NetTrmp.Common.Model.People { Username = "co01", Name = "费用人", Company = "CO", RegTime = DateTime.Now });
        }

        /// <summary>
        /// Builds an unsaved fee for co01 of company CO in year 2030 with a fresh ID. Several fees
        /// can be added in one test, or across tests, without clashing.
        /// </summary>
        private static M.CostInfo Fee(string type, decimal cost, int? state) => new M.CostInfo
        { ID = Guid.NewGuid(), ProjType = type, Company = "CO", ApplyUsername = "co01", ApplyName = "费用人", Cost = cost, AuditState = state, RegistTime = DateTime.Today, Year = 2030 };

        [Fact]
        public void FeeApplicationsAreMaintainedAndFoundByAuditState()
        {
            var fee = Fee("耗材配置", 80, null);
            Assert.True(CostInfo.Add(C, fee));
            // The new fee has a null AuditState, and it must still be found when the search is
            // restricted by audit state and DelSign 0.
            Assert.Single(CostInfo.Search<M.CostInfo>(C, ApplyUsername: "co01", IsSearchAuditState: true, DelSign: 0), f => f.ID == fee.ID);
            fee.AuditState = 2;
            Assert.True(CostInfo.Update(C, fee));
            Assert.Equal(2, CostInfo.GetModel(C, fee.ID).AuditState);
            Assert.True(CostInfo.Delete(C, fee.ID));
            Assert.False(CostInfo.Exists(C, fee.ID));
        }

        [Fact]
        public void CachedCostItemFollowsUpdateAndDelete()
        {
            var fee = Fee("耗材配置", 60, 0);
            Assert.True(CostInfo.Add(C, fee));
            Assert.Equal(60m, CostInfo.GetModelByCache(C, fee.ID).Cost);
            fee.Cost = 90;
            Assert.True(CostInfo.Update(C, fee));
            Assert.Equal(90m, CostInfo.GetModelByCache(C, fee.ID).Cost);
            Assert.True(CostInfo.Delete(C, fee.ID));
            // After Delete the cached lookup still returns the item, now with DelSign 1. The cache
            // has to follow the deletion as well as the earlier cost change from 60 to 90.
            Assert.Equal(1, CostInfo.GetModelByCache(C, fee.ID).DelSign);
        }

        /// <summary>Approved fees, course pay and class costs of the company's people are summed per person.</summary>
        [Fact]
        public void CostsArePooledPerPerson()
        {
            CostInfo.Add(C, Fee("考务费", 200, 1));
            CostInfo.Add(C, Fee("考务费", 999, 0)); // not approved
            var imp = new TI.TrainImplement { ImpId = Guid.NewGuid(), TrainProgramId = Guid.NewGuid(), AuditState = 1, CreateTime = DateTime.Now, BeginTime = DateTime.Today };
            TrainImplement.TrainImplement.Add(C, imp);
            // Adds one course taught by co01 at 50 for 2 class hours, paid from the same source
            // name that GetTeacherCostTable filters on below. It also adds an implementation
            // payment of 30 to co01.
            TrainImplement.TrainImplement.AddTran(C, null, new List<TI.TrainImpCourse> { new TI.TrainImpCourse { TrainCourseId = Guid.NewGuid(), TrainImpId = imp.ImpId, TeacherId = "co01", TeacherName = "费用人", TeacherType = 0, Cost = 50, CountClassHour = 2, SourceRemuneration = "培训费", BeginTime = DateTime.Today, EndTime = DateTime.Today, AddTime = DateTime.Now } },
                null, null, new List<TI.TrainingImpCost> { new TI.TrainingImpCost { TrainingCostId = Guid.NewGuid(), TrainImpId = imp.ImpId, PayeeId = "co01", Cost = 30, AddTime = DateTime.Now } }, null, null);

            var empty = new DataTable();
            // Pools co01's course pay, fee applications and final costs for one record state: -1
            // takes every item, 0 the unconfirmed and 1 the confirmed ones, as the asserts below
            // show. A non-null exportType also sets the last flag to true.
            M.QueryInfo Pool(int recordState, string exportType = null) => CostInfo.GetCostInfo(C, CostInfo.GetTeacherCostTable(C, "培训费", "co01", recordState), empty, CostInfo.GetFeeApplication(C, null, null, "co01", recordState), empty,
                new List<Model.FileEvaluate.FileEvaluate>(), "CO", "所有", null, CostInfo.GetFinalCost(C, null, null, null, "co01", recordState), recordState, exportType, "admin", null, exportType != null).SingleOrDefault();
            // Traced: the exam fee of 200 comes only from the approved fee, since the 999 one has
            // state 0. Teaching fee is 50 × 2 hours = 100, implementation cost is 30, and the
            // total is 200 + 100 + 30 = 330, with nothing confirmed yet.
            var row = Pool(-1);
            Assert.Equal(("co01", 200m, 100m, 30m, 330m, 0m), (row.UserName, row.ExamFee, row.TeachingFee, row.ImpCost, row.TotalCost, row.ConfirmCost));

            Pool(0, "exportUserInfoStatistics"); // confirming records every item as collected
            // Once the export has recorded everything as collected, co01 has no unconfirmed item
            // left, so no row comes back. The same 330 now appears as confirmed cost.
            Assert.Null(Pool(0));
            Assert.Equal(330m, Pool(1).ConfirmCost);
        }

        [Fact]
        public void AConfirmedFileFeeCountsAsConfirmed()
        {
            var file = new Model.FileEvaluate.FileEvaluate { Id = Guid.NewGuid(), Payee = "co01", Cost = 40 };
            // The record's PayeeId holds the file evaluation's Id, which is what marks this 40
            // file fee as collected when recordState 1 is asked for.
            Assert.True(CollectionRecord.Add(C, new M.CollectionRecord { Id = Guid.NewGuid(), PayeeId = file.Id, Year = 2030, CreateTime = DateTime.Now }));
            var empty = new DataTable();
            var row = CostInfo.GetCostInfo(C, new List<TeachModel>(), empty, empty, empty, new List<Model.FileEvaluate.FileEvaluate> { file }, "CO", "所有", null, empty, 1, null, "admin", null, false).Single();
            Assert.Equal((40m, 40m), (row.FileFee, row.ConfirmCost));
        }

        [Fact]
        public void AnUnconfirmedFileFeeIsOnlyListedWhenUnconfirmedItemsAreAsked()
        {
            var files = new List<Model.FileEvaluate.FileEvaluate> { new Model.FileEvaluate.FileEvaluate { Id = Guid.NewGuid(), Payee = "co01", Cost = 40 } };
            var empty = new DataTable();
            // With recordState 1 the uncollected file fee yields no row at all; with 0 it is
            // listed with its 40.
            Assert.Empty(CostInfo.GetCostInfo(C, new List<TeachModel>(), empty, empty, empty, files, "CO", "所有", null, empty, 1, null, "admin", null, false));
            Assert.Equal(40m, CostInfo.GetCostInfo(C, new List<TeachModel>(), empty, empty, empty, files, "CO", "所有", null, empty, 0, null, "admin", null, false).Single().FileFee);
        }

        /// <summary>File fees carry no creator, so a declarer filter keeps only the course pay of that declarer.</summary>
        [Fact]
        public void TheDeclarerFilterPassesOverItemsWithoutACreator()
        {
            var teaches = new List<TeachModel> { new TeachModel { ID = Guid.NewGuid(), TeacherId = "co01", TeacherName = "费用人", TeacherType = 0, CompayId = "CO", Cost = 20, Creator = "co01" } };
            var files = new List<Model.FileEvaluate.FileEvaluate> { new Model.FileEvaluate.FileEvaluate { Id = Guid.NewGuid(), Payee = "co01", Cost = 40 } };
            var empty = new DataTable();
            var row = CostInfo.GetCostInfo(C, teaches, empty, empty, empty, files, "CO", "所有", null, empty, -1, null, "admin", "co01", false).Single();
            Assert.Equal((20m, 0m), (row.TeachingFee, row.FileFee));
        }

        [Fact]
        public void AnExternalTeacherWithoutARecordIsLeftOutOfEveryCompany()
        {
            var teaches = new List<TeachModel> { new TeachModel { ID = Guid.NewGuid(), TeacherId = Guid.NewGuid().ToString(), TeacherName = "外聘人", TeacherType = 1, CompayId = null, Cost = 20 } };
            var empty = new DataTable();
            // The teacher has TeacherType 1, no company and a random TeacherId that no person has.
            // Nothing ties the item to CO, so the result stays empty.
            Assert.Empty(CostInfo.GetCostInfo(C, teaches, empty, empty, empty, new List<Model.FileEvaluate.FileEvaluate>(), "CO", "所有", null, empty, -1, null, "admin", null, false));
        }

        [Fact]
        public void ConversionRewardsOfACompanyThatOnlySharesThePrefixAreLeftOut()
        {
            var convert = new DataTable();
            convert.Columns.Add("ConversionId", typeof(Guid));
            convert.Columns.Add("Evaluation", typeof(int));
            convert.Columns.Add("Username", typeof(string));
            convert.Columns.Add("CompanyId", typeof(string));
            convert.Columns.Add("RecordId", typeof(Guid));
            // Same user in two companies, both starting with "CO". Only the Evaluation 1 row of
            // company CO may make up the 150 reward asserted below; the CO2 row must add nothing.
            convert.Rows.Add(Guid.NewGuid(), 1, "co01", "CO", DBNull.Value);
            convert.Rows.Add(Guid.NewGuid(), 2, "co01", "CO2", DBNull.Value);
            var empty = new DataTable();
            var row = CostInfo.GetCostInfo(C, new List<TeachModel>(), empty, empty, convert, new List<Model.FileEvaluate.FileEvaluate>(), "CO", "所有", null, empty, -1, null, "admin", null, false).Single();
            Assert.Equal(150m, row.OutEvaluate);
        }

        [Fact]
        public void SalaryApplicationsKeepTheirPayees()
        {
            var salary = new M.Salary { ID = Guid.NewGuid(), ProjType = "课酬", Company = "CO", ApplyUsername = "co01", Cost = 500, RegistTime = DateTime.Today, Year = 2030 };
            Assert.True(Salary.Add(C, salary));
            // The payee record points at the salary through CostID, which is the key the search
            // below filters on.
            Assert.True(CostReceive.Add(C, new M.CostReceive { Id = Guid.NewGuid(), CostID = salary.ID, Username = "co01", RealName = "费用人", Cost = 500, CreateTime = DateTime.Now, Year = 2030 }));
            Assert.Equal(500m, Salary.GetModel(C, salary.ID).Cost);
            Assert.Equal("co01", CostReceive.Search<M.CostReceive>(C, DeleteSign: 0, CostID: salary.ID).Single().Username);
            Assert.True(Salary.Delete(C, salary.ID));
            Assert.Null(Salary.GetModel(C, salary.ID));
        }

        [Fact]
        public void CompanyCostsAreExported()
        {
            string path = Path.Combine(env.Root, "cost-query.xlsx");
            var list = new List<M.Query> { new M.Query { CompanyName = "费用单位", ExamFee = 200, TotalCost = 200 } };
            Assert.True(new ExportCostQuer { ListCost = list, SaveFilePath = path }.BeginWorkSynchronization());
            using (var stream = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
                // Header row 0 holds the company name in column 1 and the exam fee in column 8.
                // Data starts at row 1, where the decimal 200 is read back through ToString as
                // "200".
                Assert.Equal(("机构名称", "考务费(元)"), (sheet.GetRow(0).GetCell(1).StringCellValue, sheet.GetRow(0).GetCell(8).StringCellValue));
                Assert.Equal(("费用单位", "200"), (sheet.GetRow(1).GetCell(1).StringCellValue, sheet.GetRow(1).GetCell(8).ToString()));
            }
        }

        [Fact]
        public void PersonalCostsAreExportedWithUsernameAndNameInTheirColumns()
        {
            string path = Path.Combine(env.Root, "cost-user.xlsx");
            var list = new List<M.QueryInfo> { new M.QueryInfo { UserName = "co01", Name = "费用人", TotalCost = 1 } };
            Assert.True(new ExportUserCost { ListCost = list, SaveFilePath = path }.BeginWorkSynchronization());
            using (var stream = File.OpenRead(path))
            {
                var row = WorkbookFactory.Create(stream).GetSheetAt(0).GetRow(1);
                // Username and name are written as strings into columns 1 and 2 of the first data
                // row.
                Assert.Equal(("co01", "费用人"), (row.GetCell(1).StringCellValue, row.GetCell(2).StringCellValue));
            }
        }

        [Fact]
        public void ACachedPayeeRecordIsNotServedToAnotherCustomer()
        {
            var receive = new M.CostReceive { Id = Guid.NewGuid(), CostID = Guid.NewGuid(), Username = "co01", RealName = "费用人", Cost = 5, CreateTime = DateTime.Now, Year = 2030 };
            Assert.True(CostReceive.Add(C, receive));
            Assert.Equal(5m, CostReceive.GetModelByCache(C, receive.Id).Cost);
            // The same Id asked for under another customer token must give null, even right after
            // this customer's lookup has been served from the cache.
            Assert.Null(CostReceive.GetModelByCache("nettrmp.app.customer.miralix.json", receive.Id));
        }

        [Fact]
        public void PayeeImportRejectsUnknownPeople()
        {
            // Writes an xlsx with the fixed three-column header row followed by the given rows,
            // every cell as a string. It saves the file into the fixture's temp folder and returns
            // its path.
            string Sheet(string name, params string[][] rows)
            {
                var book = new XSSFWorkbook();
                var sheet = book.CreateSheet();
                var all = new[] { new[] { "人员工号", "人员名称", "领款金额" } }.Concat(rows).ToArray();
                for (int i = 0; i < all.Length; i++) { var r = sheet.CreateRow(i); for (int j = 0; j < 3; j++) r.CreateCell(j).SetCellValue(all[i][j]); }
                string path = Path.Combine(env.Root, name);
                using (var stream = File.Create(path)) book.Write(stream);
                return path;
            }
            var bad = new CostImport { CustomerToken = C, PeopleRange = "CO", OpenFilePath = Sheet("payees-bad.xlsx", new[] { "co01", "费用人", "12.5" }, new[] { "ghost", "无此人", "1" }) };
            Assert.False(bad.BeginWorkSynchronization());
            // Row numbers in the message count the header, so ghost, the second data row, is sheet
            // row 3. Having a single error also shows that the co01 row passed.
            Assert.Equal("第3行【ghost】的人员信息不存在！", Assert.Single(bad.Errors).ShowMessage);

            var import = new CostImport { CustomerToken = C, PeopleRange = "CO", OpenFilePath = Sheet("payees.xlsx", new[] { "co01", "费用人", "12.5" }) };
            Assert.True(import.BeginWorkSynchronization());
            // The amount cell text "12.5" comes back as the decimal 12.5 on the imported payee.
            Assert.Equal(("co01", 12.5m), (import.StuList.Single().Username, import.StuList.Single().Cost));
        }
    }
}
