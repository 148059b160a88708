using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NPOI.SS.UserModel;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanYear;
using Xunit;
using PlanYearBll = TortaVia.NetTrmp.TrainPlan.BLL.PlanYear.PlanYear;
using PlanYearModel = TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYear;
using SummaryNodeModel = TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class PlanYearTests
    {
        private const string C = EnvironmentFixture.Customer;

        private static PlanYearModel NewPlanYear(Guid levelPlanId, string company, Guid levelFlowId, int sumState, int auditState) => new PlanYearModel
        {
            PlanYearId = Guid.NewGuid(), LevelPlanId = levelPlanId, LevelFlowId = levelFlowId, MoudleCode = "7", YearInfo = 2031,
            CompanyID = company, SumPublishState = sumState, AuditState = auditState, Creator = "u1", AddTime = DateTime.Now
        };

        [Fact]
        public void NewPlanYearIsStoredAndPublishedWithItsStatesAsRouteKey()
        {
            var plan = NewPlanYear(Guid.NewGuid(), "PY", Guid.NewGuid(), 0, 0);
            string key = null;
            var done = new ManualResetEventSlim();
            NetTrmpEnvironment.MessageQueue.SetCustomer(new CustomerSetting<PlanYearModel>
            {
                CustomerQueueId = "test-planyear-" + Guid.NewGuid().ToString("N"), TempCustomer = true, RouteKey = "Add.#", ExchangeType = ExchangeTypeEnum.Topic, MessageTypeId = PlanYearModel.MessageTypeId,
                Action = (k, m) => { if (m.PlanYearId == plan.PlanYearId) { key = k; done.Set(); } return true; }
            });

            Assert.True(PlanYearBll.Add(C, plan));

            Assert.True(done.Wait(10000));
            Assert.StartsWith("Add.", key);
            Assert.EndsWith(".NoSubmit", key);
            Assert.Equal("PY", PlanYearBll.GetModel(C, plan.PlanYearId).CompanyID);
        }

        [Fact]
        public void UnitSummaryIsExportedOneRowPerUnit()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            var rows = new List<PlanyearSearch.planYearTableGroup>
            {
                new PlanyearSearch.planYearTableGroup { companyName = "Plant A", planCount = 3, countTerm = 5, completePlanPercent = "60%", budgetCost = 1200m },
                new PlanyearSearch.planYearTableGroup { companyName = "Plant B", planCount = 1 }
            };

            Assert.True(new ExportPlanYearCompany { planYearTable = rows, SaveFilePath = path }.BeginWorkSynchronization());

            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                Assert.Equal(2, sheet.LastRowNum);
                var first = sheet.GetRow(1);
                Assert.Equal(new[] { "1", "Plant A", "", "3", "5" }, new[] { 0, 1, 2, 3, 4 }.Select(i => first.GetCell(i)?.StringCellValue ?? ""));
                Assert.Equal("60%", first.GetCell(6).StringCellValue);
                Assert.Equal("2", sheet.GetRow(2).GetCell(0).StringCellValue);
            }
        }

        [Fact]
        public void PeopleSummaryCountsTheirPlansInTheChosenMonths()
        {
            TortaVia.NetTrmp.Common.BLL.Company.Add(new TortaVia.NetTrmp.Common.Model.Company { ID = "GPX", Name = "Workshop", Parent = "0", State = 1 });
            TortaVia.NetTrmp.Common.BLL.People.Add(new TortaVia.NetTrmp.Common.Model.People { Username = "gp01", Name = "Wu", Company = "GPX", RegTime = DateTime.Now });
            var plan = new Model.Plan.Plan { PlanId = Guid.NewGuid(), LevelPlanId = Guid.NewGuid(), MoudleCode = "1", YearInfo = 2032, CompanyID = "GPX", AuditState = 1, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(Plan.Plan.Add(C, plan));
            var detail = new Model.Plan.PlanDetail { PlanDetailId = Guid.NewGuid(), PlanId = plan.PlanId, YearInfo = 2032, ClassName = "Safety", PlanTime = "3|7", HostUnitId = "GPX", ChargerId = "gp01", SrcId = Guid.Empty, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root/>" };
            Assert.True(Plan.PlanDetail.Add(C, detail));
            Assert.True(Plan.TrainingStudent.Add(C, new Model.Plan.TrainingStudent { StudentId = Guid.NewGuid(), PlanId = detail.PlanDetailId, Username = "gp01", Name = "Wu", Year = 2032 }));
            var people = new System.Data.DataTable();
            foreach (var column in new[] { "PlanCount", "ToBeTrained", "Completed" }) people.Columns.Add(column, typeof(int));
            foreach (var column in new[] { "Username", "Company", "Name" }) people.Columns.Add(column);
            people.Rows.Add(1, 2, 3, "gp01", "GPX", "Wu");
            string Export(string months)
            {
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
                Assert.True(new GetProgramdetailExort { DataTable = people, customerToken = C, YearInfo = 2032, multipleMonthValue = months, SaveFilePath = path }.BeginWorkSynchronization());
                using (var s = File.OpenRead(path))
                {
                    var row = WorkbookFactory.Create(s).GetSheetAt(0).GetRow(1);
                    return string.Join(",", Enumerable.Range(1, 6).Select(c => row.GetCell(c).ToString()));
                }
            }

            Assert.Equal("gp01,Wu,Workshop,1,2,3", Export("全部,7"));
            Assert.Equal("gp01,Wu,Workshop,0,2,3", Export("5"));
        }

        [Fact]
        public void SubmitIsBlockedByAnUnapprovedFillInOfASubUnit()
        {
            Guid levelPlan = Guid.NewGuid(), node = Guid.NewGuid();
            Assert.True(PlanYearBll.Add(C, NewPlanYear(levelPlan, "VA:1", node, 0, 0)));

            Assert.False(PlanYearBll.VerifyDataWhenSumSubmit(C, NewPlanYear(levelPlan, "VA", node, 1, 0), out string error));
            Assert.Contains("等单位已申报计划，但未审核通过", error);
        }

        [Fact]
        public void SubmitIsBlockedByUnapprovedPlansAtThePreviousSummaryNode()
        {
            Guid levelPlan = Guid.NewGuid(), previous = Guid.NewGuid(), current = Guid.NewGuid();
            Assert.True(Summary.SummaryNode.Add(C, new SummaryNodeModel { SummaryNodeId = previous, NextSummaryNodeId = current, MoudleCode = 7, AddTime = DateTime.Now }));
            var submitted = NewPlanYear(levelPlan, "VB:1", previous, 1, 0);
            Assert.True(PlanYearBll.Add(C, submitted));
            var plan = NewPlanYear(levelPlan, "VB", current, 1, 0);

            Assert.False(PlanYearBll.VerifyDataWhenSumSubmit(C, plan, out string error));
            Assert.NotEmpty(error);

            submitted.AuditState = (int)Audit.Model.Constants.StepResult.Submitted;
            Assert.True(PlanYearBll.Update(C, submitted));
            Assert.True(PlanYearBll.VerifyDataWhenSumSubmit(C, plan, out error));
            Assert.Equal("", error);
        }
    }
}
