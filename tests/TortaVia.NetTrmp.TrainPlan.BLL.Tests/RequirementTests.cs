using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TortaVia.NetTrmp.TrainPlan.BLL.Requirement;
using TortaVia.NetTrmp.TrainPlan.BLL.Requirement.Export;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.Requirement;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class RequirementTests
    {
        private const string C = EnvironmentFixture.Customer;

        private static M.RequireTextbookDevelopment Textbook(string company, string name, int auditState) => new M.RequireTextbookDevelopment
        {
            ID = Guid.NewGuid(), Company = company, CompanyName = "Plant", TextbookName = name, Content = "Basics", YearInfo = 2031,
            Popularize = 0, AuditState = auditState, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid()
        };

        [Fact]
        public void ApprovedTextbooksAreFilledIntoTheTemplate()
        {
            string template = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx"), path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            var book = new XSSFWorkbook();
            book.CreateSheet("教材").CreateRow(0).CreateCell(0).SetCellValue("{0}年教材开发需求");
            using (var s = File.Create(template)) book.Write(s);
            Assert.True(RequireTextbookDevelopment.Add(C, Textbook("TB1", "Pump handbook", 1)));
            Assert.True(RequireTextbookDevelopment.Add(C, Textbook("TB1", "Draft", 0)));

            var export = new TextbookExports { CustomerToken = C, companyID = "TB1", year = 2031, planType = 1, TempleteFilePath = template, SaveFilePath = path };
            Assert.True(export.BeginWorkSynchronization());

            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                Assert.Equal("2031年教材开发需求", sheet.GetRow(0).GetCell(0).StringCellValue);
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
            Assert.True(RequireTextbookDevelopment.Exists(C, t.ID));
            Assert.False(RequireTextbookDevelopment.Exists(C, t.ID, "TB3"));
            Assert.Single(RequireTextbookDevelopment.Search<M.RequireTextbookDevelopment>(C, Company: "TB2", SrchText: "Valve"));
            Assert.Empty(RequireTextbookDevelopment.Search<M.RequireTextbookDevelopment>(C, Company: "TB2", SrchText: "Pump"));
            Assert.False(RequireTextbookDevelopment.Delete(C, t.ID, "TB3"));
            Assert.True(RequireTextbookDevelopment.Delete(C, t.ID, "TB2"));
            Assert.Null(RequireTextbookDevelopment.GetModel(C, t.ID));
        }

        [Fact]
        public void SpecialOperationBudgetCountsApprovedRequestsPerUnit()
        {
            foreach (var unit in new[] { "SPX:1", "SPX:2" })
                TortaVia.NetTrmp.Common.DBUtility.SqlHelper.ExecuteNonQuery("insert into Company(ID,Name,Parent,State) values (@id,@name,'SPX',1)", new[] { new SqlParameter("@id", unit), new SqlParameter("@name", "Unit " + unit.Substring(4)) });
            var op = new M.RequireSpecialOperation { ID = Guid.NewGuid(), Name = "Welding", Year = 2031, OrderNum = 1 };
            Assert.True(RequireSpecialOperation.Add(C, op));
            Guid arc = Guid.NewGuid(), gas = Guid.NewGuid();
            RequireSpecialProject.Add(C, new M.RequireSpecialProject { ID = arc, OperationID = op.ID, Name = "Arc", Category = "New", Price = 100m, OrderNum = 1 });
            RequireSpecialProject.Add(C, new M.RequireSpecialProject { ID = gas, OperationID = op.ID, Name = "Gas", Category = "New", Price = 50m, OrderNum = 2 });
            Guid Request(string unit, int auditState)
            {
                var a = new M.RequireSpecialApplication { ID = Guid.NewGuid(), Company = unit, Year = 2031, AuditState = auditState, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
                Assert.True(RequireSpecialApplication.Add(C, a));
                return a.ID;
            }
            void People(Guid request, Guid project, int num) => Assert.True(RequireSpecialPeople.Add(C, new M.RequireSpecialPeople { ID = Guid.NewGuid(), ApplD = request, OperationID = op.ID, ProjectID = project, Category = "New", Num = num }));
            Guid r1 = Request("SPX:1", 1), r2 = Request("SPX:2", 1), draft = Request("SPX:2", 0);
            People(r1, arc, 3); People(r2, arc, 2); People(draft, arc, 7); People(r2, gas, 4);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");

            Assert.True(new SpecialExport { CustomerToken = C, year = 2031, Company = "SPX", SaveFilePath = path }.BeginWorkSynchronization());

            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                string[] Row(int i) => Enumerable.Range(0, 9).Select(c => sheet.GetRow(i).GetCell(c)?.ToString() ?? "").ToArray();
                Assert.Equal(new[] { "序号", "特种作业名称", "操作项目", "类别", "Unit 1", "Unit 2", "合计", "单价", "总预算" }, Row(0));
                Assert.Equal(new[] { "1", "Welding", "Arc", "New", "3", "2", "5", "100", "500" }, Row(1));
                Assert.Equal(new[] { "1", "Welding", "Gas", "New", "0", "4", "4", "50", "200" }, Row(2));
                Assert.Equal(2, sheet.NumMergedRegions);
            }
        }

        [Fact]
        public void SpecialProjectsAreMaintainedPerOperation()
        {
            Guid operation = Guid.NewGuid();
            var welding = new M.RequireSpecialProject { ID = Guid.NewGuid(), OperationID = operation, Name = "Arc welding", Category = "New", Price = 120m, OrderNum = 1 };
            Assert.True(RequireSpecialProject.Add(C, welding));
            Assert.True(RequireSpecialProject.Add(C, new M.RequireSpecialProject { ID = Guid.NewGuid(), OperationID = operation, Name = "Gas cutting", Category = "New", Price = 80m }));
            Assert.True(RequireSpecialProject.Exists(C, welding.ID));

            Assert.Equal(2, RequireSpecialProject.Search<M.RequireSpecialProject>(C, OperationID: operation, DelSign: 0).Length);
            Assert.Equal(welding.ID, RequireSpecialProject.Search<M.RequireSpecialProject>(C, OperationID: operation, IsSearchName: true, Name: "Arc%").Single().ID);
            Assert.Equal("Gas cutting", RequireSpecialProject.Search<M.RequireSpecialProject>(C, OperationID: operation, IsSearchOrderNum: true).Single().Name);

            welding.Price = 150m;
            Assert.True(RequireSpecialProject.Update(C, welding));
            Assert.Equal(150m, RequireSpecialProject.GetModel(C, welding.ID).Price);
            Assert.True(RequireSpecialProject.Delete(C, welding.ID));
            Assert.False(RequireSpecialProject.Exists(C, welding.ID));
        }
    }
}
