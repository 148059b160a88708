/*
 * Exercises the year-plan business layer against a shared environment fixture, each test seeding
 * its own rows under fresh Guids and company codes so tests can share one database. The tests
 * cover storing plan years and the message sent on add, summary-submit checks, numbering and
 * listing of year items, Excel exports and imports, and the year-info views that join items to
 * month plans and their implementation. Helpers build plan years, year items and summary
 * associations with fixed module "7" and year 2031. Import tests register a custom form on the
 * public share first, because the importer validates each sheet row against that form's rules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;
using System.Threading;
using NPOI.SS.UserModel;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanYear;
using Xunit;
using PlanYearBll = TortaVia.NetTrmp.TrainPlan.BLL.PlanYear.PlanYear;
using PlanYearModel = TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYear;
using YM = TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using SummaryNodeModel = TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class PlanYearTests
    {
        private const string C = EnvironmentFixture.Customer;

        /// <summary>
        /// Module "7" and year 2031 are fixed, and tests vary only the company, the flow node and
        /// the two states. SumPublishState and AuditState drive which summary and audit checks
        /// apply to the plan.
        /// </summary>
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
            // Binds a temporary topic consumer to "Add.#" before the add, so the message published
            // by Add cannot arrive before anyone is listening. The action matches on PlanYearId so
            // messages for other plans on the same exchange are ignored, and it returns true for
            // every message.
            NetTrmpEnvironment.MessageQueue.SetCustomer(new CustomerSetting<PlanYearModel>
            {
                CustomerQueueId = "test-planyear-" + Guid.NewGuid().ToString("N"), TempCustomer = true, RouteKey = "Add.#", ExchangeType = ExchangeTypeEnum.Topic, MessageTypeId = PlanYearModel.MessageTypeId,
                Action = (k, m) => { if (m.PlanYearId == plan.PlanYearId) { key = k; done.Set(); } return true; }
            });

            Assert.True(PlanYearBll.Add(C, plan));

            // Waits up to 10 seconds for the consumer thread. The route key is expected to carry
            // the plan's states after "Add.", and a plan with both states 0 ends in ".NoSubmit".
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

            // Runs the export on the calling thread so the file exists when the call returns.
            Assert.True(new ExportPlanYearCompany { planYearTable = rows, SaveFilePath = path }.BeginWorkSynchronization());

            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                // LastRowNum is zero-based, so 2 means a header row at index 0 plus one row for
                // each of the two units.
                Assert.Equal(2, sheet.LastRowNum);
                var first = sheet.GetRow(1);
                // Column 0 holds a running number as text, and column 2 is expected empty. A
                // missing cell is read as "" so that either an absent or a blank cell passes.
                Assert.Equal(new[] { "1", "Plant A", "", "3", "5" }, new[] { 0, 1, 2, 3, 4 }.Select(i => first.GetCell(i)?.StringCellValue ?? ""));
                Assert.Equal("60%", first.GetCell(6).StringCellValue);
                Assert.Equal("2", sheet.GetRow(2).GetCell(0).StringCellValue);
            }
        }

        [Fact]
        public void PeopleSummaryCountsTheirPlansInTheChosenMonths()
        {
            // The company and person records let the export resolve company GPX to its name
            // "Workshop" for the person row.
            TortaVia.NetTrmp.Common.BLL.Company.Add(new TortaVia.NetTrmp.Common.Model.Company { ID = "GPX", Name = "Workshop", Parent = "0", State = 1 });
            TortaVia.NetTrmp.Common.BLL.People.Add(new TortaVia.NetTrmp.Common.Model.People { Username = "gp01", Name = "Wu", Company = "GPX", RegTime = DateTime.Now });
            var plan = new Model.Plan.Plan { PlanId = Guid.NewGuid(), LevelPlanId = Guid.NewGuid(), MoudleCode = "1", YearInfo = 2032, CompanyID = "GPX", AuditState = 1, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(Plan.Plan.Add(C, plan));
            // PlanTime "3|7" places this item in months 3 and 7, and its charger is gp01. The
            // month filter of the export is matched against these months.
            var detail = new Model.Plan.PlanDetail { PlanDetailId = Guid.NewGuid(), PlanId = plan.PlanId, YearInfo = 2032, ClassName = "Safety", PlanTime = "3|7", HostUnitId = "GPX", ChargerId = "gp01", SrcId = Guid.Empty, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root/>" };
            Assert.True(Plan.PlanDetail.Add(C, detail));
            // Enrolls gp01 as a student of the plan detail, which links the person to the plan the
            // export counts.
            Assert.True(Plan.TrainingStudent.Add(C, new Model.Plan.TrainingStudent { StudentId = Guid.NewGuid(), PlanId = detail.PlanDetailId, Username = "gp01", Name = "Wu", Year = 2032 }));
            var people = new System.Data.DataTable();
            foreach (var column in new[] { "PlanCount", "ToBeTrained", "Completed" }) people.Columns.Add(column, typeof(int));
            foreach (var column in new[] { "Username", "Company", "Name" }) people.Columns.Add(column);
            // The table supplies PlanCount 1, ToBeTrained 2 and Completed 3 for gp01. Only the
            // plan column changes between the two exports below.
            people.Rows.Add(1, 2, 3, "gp01", "GPX", "Wu");
            string Export(string months)
            {
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
                Assert.True(new GetProgramdetailExort { DataTable = people, customerToken = C, YearInfo = 2032, multipleMonthValue = months, SaveFilePath = path }.BeginWorkSynchronization());
                using (var s = File.OpenRead(path))
                {
                    var row = WorkbookFactory.Create(s).GetSheetAt(0).GetRow(1);
                    // Reads cells 1 to 6 of the first data row; cell 0 is not compared.
                    return string.Join(",", Enumerable.Range(1, 6).Select(c => row.GetCell(c).ToString()));
                }
            }

            // With months "全部,7" the plan counts as 1, which matches month 7 of "3|7". With month
            // 5 alone it counts 0 even though the table says 1. So the plan column is recomputed
            // from the stored plans, while columns 2 and 3 come straight from the table.
            Assert.Equal("gp01,Wu,Workshop,1,2,3", Export("全部,7"));
            Assert.Equal("gp01,Wu,Workshop,0,2,3", Export("5"));
        }

        [Fact]
        public void SubmitIsBlockedByAnUnapprovedFillInOfASubUnit()
        {
            Guid levelPlan = Guid.NewGuid(), node = Guid.NewGuid();
            // A fill-in plan year under company "VA:1" on the same level plan and flow node, still
            // at audit state 0.
            Assert.True(PlanYearBll.Add(C, NewPlanYear(levelPlan, "VA:1", node, 0, 0)));

            // Submitting a summary (SumPublishState 1) for "VA" fails because of that unapproved
            // fill-in. The error is expected to contain the message used for units that filed but
            // are not approved.
            Assert.False(PlanYearBll.VerifyDataWhenSumSubmit(C, NewPlanYear(levelPlan, "VA", node, 1, 0), out string error));
            Assert.Contains("等单位已申报计划，但未审核通过", error);
        }

        [Fact]
        public void SubmitIsBlockedByUnapprovedPlansAtThePreviousSummaryNode()
        {
            Guid levelPlan = Guid.NewGuid(), previous = Guid.NewGuid(), current = Guid.NewGuid();
            // Links the node "previous" to "current", so plans at "previous" are the input to a
            // summary at "current".
            Assert.True(Summary.SummaryNode.Add(C, new SummaryNodeModel { SummaryNodeId = previous, NextSummaryNodeId = current, MoudleCode = 7, AddTime = DateTime.Now }));
            var submitted = NewPlanYear(levelPlan, "VB:1", previous, 1, 0);
            Assert.True(PlanYearBll.Add(C, submitted));
            var plan = NewPlanYear(levelPlan, "VB", current, 1, 0);

            // The "VB:1" plan at the previous node has audit state 0, so the summary at the
            // current node is refused with a non-empty error.
            Assert.False(PlanYearBll.VerifyDataWhenSumSubmit(C, plan, out string error));
            Assert.NotEmpty(error);

            // Once the earlier plan's audit state is Submitted, the same check passes and the
            // error is set to "".
            submitted.AuditState = (int)Audit.Model.Constants.StepResult.Submitted;
            Assert.True(PlanYearBll.Update(C, submitted));
            Assert.True(PlanYearBll.VerifyDataWhenSumSubmit(C, plan, out error));
            Assert.Equal("", error);
        }
        private static YM.PlanYearDetail NewItem(Guid planYear, string name, string unit, string level)
        {
            var id = Guid.NewGuid();
            // Origin id equals the item id for a fresh item. The ExtendData XML carries
            // PlanChargerID u1, which GetPublishList later exposes as a column.
            return new YM.PlanYearDetail
            {
                PlanYearDetailId = id, PlanYearDetailOriginId = id, PlanYearId = planYear, YearInfo = 2031, LevelPlanId = Guid.NewGuid(), LevelPlan = level, CompanyType = "CT", ClassName = name,
                Content = "c", PlanTime = "3|5", CountTerm = 2, CountClassHour = 8, MinCountTrainee = 5, MaxCountTrainee = 20, HostUnitId = unit, Creator = "u1", AddTime = DateTime.Now,
                ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root><PlanChargerID>u1</PlanChargerID></root>"
            };
        }

        private static YM.PlanYearDetail[] TwoItems(Guid planYear, string unit, string level)
        {
            var items = new[] { NewItem(planYear, "Safety", unit, level), NewItem(planYear, "Welding", unit, level) };
            // Both items share the plan year, unit and level, so level-wide numbering and per-plan
            // counts see exactly these two.
            foreach (var item in items) Assert.True(PlanYearDetail.Add(C, item));
            return items;
        }

        /// <summary>
        /// CompanyType "-1" together with a special company ties the association to one company for
        /// module 7. isSummary chooses whether that company's plans must go through a summary.
        /// </summary>
        private static void Association(Guid levelType, string company, int isSummary) =>
            Assert.True(Summary.MTC_Association.Add(C, new Model.Summary.MTC_Association { MTCAssociationId = Guid.NewGuid(), LevelTypeId = levelType, MoudleCode = 7, CompanyType = "-1", SpecialCompanyId = company, IsSummary = isSummary, AddTime = DateTime.Now }));


        [Fact]
        public void YearItemsAreNumberedInTheirLevelAndSoftDeleted()
        {
            Guid planYear = Guid.NewGuid();
            var items = TwoItems(planYear, "PYD", "LD");

            // Codes are built as level + last two digits of the year + three-digit sequence: level
            // "LD" in 2031 gives "LD31-001" and "LD31-002". They are sorted before comparing
            // because the order within a level is not fixed here.
            Assert.True(PlanYearDetail.AutoGenerateCode(C, 2031, "LD", items.Select(i => i.PlanYearDetailId).ToList()));
            Assert.Equal(new[] { "LD31-001", "LD31-002" }, PlanYearDetail.Search<YM.PlanYearDetail>(C, PlanYearId: planYear).Select(i => i.ClassCode).OrderBy(c => c));
            Assert.True(PlanYearDetail.Delete(C, items[0].PlanYearDetailId, "u1"));
            // After deleting one of the two items, the count for the plan year drops to 1.
            Assert.Equal(1, PlanYearDetail.GetPlanyearDetailSumNum(C, planYear));
        }

        [Fact]
        public void PublishedItemsAreListedWithTheirChargerFromTheExtendedData()
        {
            Guid planYear = Guid.NewGuid();
            var items = TwoItems(planYear, "PYP", "LP");

            // Only the first item is published. GetPublishedIds must return just that id from the
            // two it is asked about.
            Assert.True(PlanYearPublish.InsertBatch(C, new List<Guid> { items[0].PlanYearDetailId }, "u1"));

            Assert.Equal(new[] { items[0].PlanYearDetailId }, PlanYearPublish.GetPublishedIds(C, items.Select(i => i.PlanYearDetailId).ToList()));
            var rows = PlanYearDetail.GetPublishList(C, PlanYear_ID_List: new List<Guid> { planYear }).AsEnumerable().OrderBy(r => r.Field<string>("ClassName")).ToArray();
            Assert.Equal(("Safety", "u1"), (rows[0].Field<string>("ClassName"), rows[0].Field<string>("PlanChargerID")));
            // The unpublished item still appears in the publish list, with a null PublishId.
            Assert.NotNull(rows[0]["PublishId"] as Guid?);
            Assert.Null(rows[1]["PublishId"] as Guid?);
        }

        [Fact]
        public void OnlyApprovedClearancesCountAsCleared()
        {
            var items = TwoItems(Guid.NewGuid(), "PYC", "LC");
            // AuditState is 1 - i, so item 0 gets an approved clearance (1) and item 1 an
            // unapproved one (0).
            for (int i = 0; i < 2; i++)
                Assert.True(PlanYearClear.Add(C, new YM.PlanYearClear { PlanYearClearId = Guid.NewGuid(), PlanYearDetailId = items[i].PlanYearDetailId, Reason = "merged", AuditState = 1 - i, Creator = "u1", AddTime = DateTime.Now }));

            // Only item 0 counts as cleared. GetModel by item still returns the unapproved
            // clearance of item 1.
            Assert.Equal(new[] { items[0].PlanYearDetailId }, PlanYearClear.GetClearedIds(C, items.Select(i => i.PlanYearDetailId).ToList()));
            Assert.Equal("merged", PlanYearClear.GetModel(C, PlanYearDetailId: items[1].PlanYearDetailId).Reason);
        }

        [Fact]
        public void RunClassIsKeptPerItem()
        {
            Guid planYear = Guid.NewGuid();
            var items = TwoItems(planYear, "PYR", "LR");
            var run = items.Select(i => new YM.PlanYearRunClass { RunClassId = Guid.NewGuid(), PlanYearId = planYear, PlanYearDetailId = i.PlanYearDetailId, RunClassState = 1, Creator = "u1", AddTime = DateTime.Now }).ToArray();
            foreach (var r in run) Assert.True(PlanYearRunClass.Add(C, r));

            // Exists needs both the run-class id and the item id.
            Assert.True(PlanYearRunClass.Exists(C, run[1].RunClassId, items[1].PlanYearDetailId));
            Assert.Equal(run[0].RunClassId, PlanYearRunClass.GetModel(C, PlanYearDetailId: items[0].PlanYearDetailId).RunClassId);
            Assert.True(PlanYearRunClass.Delete(C, run[0].RunClassId));
            // After deleting one run-class record, searching by plan year finds a single one.
            Assert.Single(PlanYearRunClass.Search<YM.PlanYearRunClass>(C, PlanYearId: planYear));
        }

        [Fact]
        public void SchemeDetailsAreCountedAndListedWithTheirScheme()
        {
            var scheme = new YM.PlanScheme { PlanSchemeId = Guid.NewGuid(), LevelFlowId = Guid.NewGuid(), LevelPlanId = Guid.NewGuid(), LevelPlan = "LS", MoudleCode = "7", YearInfo = 2033, CompanyID = "PYS", Creator = "u1", AddTime = DateTime.Now };
            Assert.True(PlanScheme.Add(C, scheme));
            foreach (var name in new[] { "Scheme A", "Scheme B" })
                Assert.True(PlanSchemeDetail.Add(C, new YM.PlanSchemeDetail { PlanSchemeDetailId = Guid.NewGuid(), PlanSchemeId = scheme.PlanSchemeId, Name = name, ApplyUnitId = "PYS:1", ImpleUnitId = "PYS", Creator = "u1", AddTime = DateTime.Now }));

            Assert.Equal("LS", PlanScheme.GetModel(C, scheme.PlanSchemeId).LevelPlan);
            Assert.Equal(2, PlanSchemeDetail.GetPlanSchemeDetailSumNum(C, scheme.PlanSchemeId));
            // The "B" argument narrows the statistics to "Scheme B". Each row also carries the
            // scheme's LevelPlan.
            var rows = PlanSchemeDetail.GetPsStatisticList(C, "PYS", 2033, "-1", null, "B", null).AsEnumerable().ToArray();
            Assert.Equal(("Scheme B", "LS"), (rows.Single().Field<string>("Name"), rows.Single().Field<string>("LevelPlan")));
        }

        [Fact]
        public void InterviewRecordsAreFoundByNameAndSoftDeleted()
        {
            Guid planYear = Guid.NewGuid();
            var records = new[] { "Safety talk", "Crane visit" }.Select(n => new YM.InterviewRecord { InterviewId = Guid.NewGuid(), ClassName = n, PlanYearId = planYear, Creator = "u1", AddTime = DateTime.Now, Appendix = "a.doc" }).ToArray();
            foreach (var r in records) Assert.True(InterviewRecord.Add(C, r));

            // A search by ClassName "Crane" matches "Crane visit" only.
            Assert.Equal(records[1].InterviewId, InterviewRecord.Search<YM.InterviewRecord>(C, ClassName: "Crane", PlanYearId: planYear).Single().InterviewId);
            Assert.True(InterviewRecord.Delete(C, records[0].InterviewId));
            // After Delete, GetModel returns null, but Search by id still finds the record with
            // DelSign 1. Delete marks the row instead of removing it.
            Assert.Null(InterviewRecord.GetModel(C, records[0].InterviewId));
            Assert.Equal(1, InterviewRecord.Search<YM.InterviewRecord>(C, InterviewId: records[0].InterviewId).Single().DelSign);
        }

        [Fact]
        public void YearInfoGroupsPublishedItemsWithTheirImplementedMonths()
        {
            var items = TwoItems(Guid.NewGuid(), "PYI", "LI");
            // Both items are published. Only item 0 gets a month plan, in March with 2 terms.
            Assert.True(PlanYearPublish.InsertBatch(C, items.Select(i => i.PlanYearDetailId).ToList(), "u1"));
            var month = new Model.PlanMonth.Detail { PlanMonthDetailId = Guid.NewGuid(), PlanMonthId = Guid.NewGuid(), PlanYearDetailId = items[0].PlanYearDetailId, YearInfo = 2031, MonthInfo = 3, CountTerm = 2, CountClassHour = 8, ClassName = "Safety", AddTime = DateTime.Now };
            Assert.True(PlanMonth.Detail.Add(C, month));
            // PMID points at the month-plan detail, and AuditState 1 on the implementation is
            // expected to show that month as 已完成.
            Assert.True(Implement.Info.Add(C, new Model.Implement.Info { ImpId = Guid.NewGuid(), PMID = month.PlanMonthDetailId, AuditState = 1, CreateTime = DateTime.Now }));

            var info = ComplementInfo.GetYearInfo(C, 2031, "PYI", null).OrderBy(i => i.ClassName).ToArray();

            Assert.Equal(new[] { "Safety", "Welding" }, info.Select(i => i.ClassName));
            // Item 0 lists month 3 and 2 terms, with state 已完成. Welding is still listed, with no
            // months.
            Assert.Equal((3, 2, ComplementInfo.ComplementEx.state.已完成), (info[0].MonthList.Single().MonthInfo.Value, info[0].TTerm, info[0].ShowInfo));
            Assert.Empty(info[1].MonthList);
        }

        [Fact]
        public void YearInfoPagesByYearPlanWithAllItsMonths()
        {
            var items = TwoItems(Guid.NewGuid(), "PYP", "LP");
            Assert.True(PlanYearPublish.InsertBatch(C, items.Select(i => i.PlanYearDetailId).ToList(), "u1"));
            foreach (int m in new[] { 3, 4 })
                Assert.True(PlanMonth.Detail.Add(C, new Model.PlanMonth.Detail { PlanMonthDetailId = Guid.NewGuid(), PlanMonthId = Guid.NewGuid(), PlanYearDetailId = items[0].PlanYearDetailId, YearInfo = 2031, MonthInfo = m, CountTerm = 1, CountClassHour = 4, ClassName = "Safety", AddTime = DateTime.Now }));
            // A page size of 1 sorted by ClassName returns only "Safety". RecordCount is 2,
            // counting year items and not month rows, and Safety's two months (3 and 4) are kept
            // together on its page.
            var page = new NetTrmp.Common.Model.PageInfo { IsPage = true, PageSize = 1, SortField1 = "ClassName" };

            var info = ComplementInfo.GetYearInfo(C, 2031, "PYP", page).Single();

            Assert.Equal(("Safety", 2), (info.ClassName, info.MonthList.Count));
            Assert.Equal(2, page.RecordCount);
        }

        [Fact]
        public void UnpublishedItemWithoutMaxTraineeCountIsListed()
        {
            var item = NewItem(Guid.NewGuid(), "Rigging", "PYN", "LN");
            item.MaxCountTrainee = null;
            // SumPublishState 2 with a null MaxCountTrainee. GetNoPublishYear is expected to list
            // the item and pass the null through as PYTraineeCount.
            item.SumPublishState = 2;
            Assert.True(PlanYearDetail.Add(C, item));

            var info = ComplementInfo.GetNoPublishYear(C, 2031, "PYN").Single();

            Assert.Equal(("Rigging", (int?)null), (info.ClassName, info.PYTraineeCount));
        }

        [Fact]
        public void FillInPlanYearIsCreatedOnceAndThenReused()
        {
            var level = new Model.Summary.LevelType { LevelTypeId = Guid.NewGuid(), LevelTypeName = "Level G" };
            // The association with isSummary 0 lets GetPlanYearId create a fill-in plan without a
            // summary flow.
            Association(level.LevelTypeId, "PYG", 0);

            Guid id = PlanYearBll.GetPlanYearId(C, 7, level, 2031, "PYG", "u1", out string error);

            Assert.NotEqual(Guid.Empty, id);
            Assert.Equal("", error);
            // A second call with the same module, level, year and company returns the id created
            // by the first call instead of adding another plan year.
            Assert.Equal(id, PlanYearBll.GetPlanYearId(C, 7, level, 2031, "PYG", "u1", out error));
            Assert.Equal("PYG", PlanYearBll.GetModel(C, id).CompanyID);
        }

        [Fact]
        public void SummarySetupIsCheckedBeforeAPlanIsFilledIn()
        {
            Guid level = Guid.NewGuid();
            // With no association for the level, validation fails with the message about reading
            // the summary flag.
            Assert.False(Utility.ValidateSummaryInfo(C, level, 7, "PYV", out _, out _, out string error));
            Assert.Equal("获取是否需要汇总标识时出错，请联系系统管理员！", error);
            Association(level, "PYV", 1);
            // With a summary-required association (1) but no summary flow set up, validation fails
            // with a different message.
            Assert.False(Utility.ValidateSummaryInfo(C, level, 7, "PYV", out _, out _, out error));
            Assert.Equal("汇总流程还未配置，请联系系统管理员！", error);
        }

        [Fact]
        public void ApprovedPlanYearWithoutSummaryIsCopiedAsSubmittedWithItsItems()
        {
            // Audit state 1 marks this plan year as already approved when OnAuditCompleted runs.
            var plan = NewPlanYear(Guid.NewGuid(), "PYA", Guid.NewGuid(), 0, 1);
            Assert.True(PlanYearBll.Add(C, plan));
            var items = TwoItems(plan.PlanYearId, "PYA", "LA");
            Association(plan.LevelPlanId, "PYA", 0);

            // The level has a non-summary association, so completing the audit is expected to add
            // a copy of the plan year with SumPublishState 1.
            new PlanYearBll().OnAuditCompleted(plan.PlanYearId, Guid.Empty, EnvironmentFixture.DemoCompany());

            var copy = PlanYearBll.Search<PlanYearModel>(C, LevelPlanId: plan.LevelPlanId, SumPublishState: 1).Single();
            Assert.Equal("PYA", copy.CompanyID);
            // Each copied item's SrcId points at one original item. Both sides are sorted so the
            // comparison ignores order.
            Assert.Equal(items.Select(i => (Guid?)i.PlanYearDetailId).OrderBy(i => i), PlanYearDetail.Search<YM.PlanYearDetail>(C, PlanYearId: copy.PlanYearId).Select(i => i.SrcId).OrderBy(i => i));
        }

        [Fact]
        public void ImportedSheetAddsItemsToThePlanYearOnlyWhenEveryRowIsValid()
        {
            var plan = NewPlanYear(Guid.NewGuid(), "PYM", Guid.NewGuid(), 0, 0);
            plan.MoudleCode = "602932";
            Assert.True(PlanYearBll.Add(C, plan));
            Guid form = Guid.NewGuid();
            // The form has four input rules in sheet order, and only ClassName is required.
            new CustomerForm.SQLServerDAL.FormInfo().Add(new CustomerForm.Model.FormInfo { FormId = form, Name = "年度计划", State = 1, CreatTime = DateTime.Now,
                Content = "{\"Title\":\"t\",\"Rules\":[{\"type\":\"input\",\"field\":\"ClassName\",\"title\":\"培训项目名称\",\"validate\":[{\"required\":true,\"message\":\"不能为空\"}]},"
                    + "{\"type\":\"input\",\"field\":\"HostUnitId\",\"title\":\"主办单位\"},{\"type\":\"inputNumber\",\"field\":\"CountTerm\",\"title\":\"期数\"},{\"type\":\"input\",\"field\":\"PlanTime\",\"title\":\"培训时间\"}]}" });
            // Binds the target name "Test.PlanYearImport" to that form on the public share. The
            // importer finds its rules through this target name.
            new CustomerForm.SQLServerDAL.UseInfo().Add(new CustomerForm.Model.UseInfo { UseId = Guid.NewGuid(), DirectShareId = PublicShare.Id, Priority = 1, TargetName = "Test.PlanYearImport", EditFormId = form, ViewFormId = form, CreatTime = DateTime.Now });
            PlanYearImport Import(params string[][] rows)
            {
                var book = new NPOI.XSSF.UserModel.XSSFWorkbook();
                var sheet = book.CreateSheet();
                var all = new[] { new[] { "培训项目名称", "主办单位", "期数", "培训时间" } }.Concat(rows).ToArray();
                // Row 0 holds the titles, which the importer matches against the form rule titles.
                // Data rows follow from row 1.
                for (int i = 0; i < all.Length; i++) for (int j = 0; j < all[i].Length; j++) (sheet.GetRow(i) ?? sheet.CreateRow(i)).CreateCell(j).SetCellValue(all[i][j]);
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
                using (var s = File.Create(path)) book.Write(s);
                return new PlanYearImport("Test.PlanYearImport", "u1", "PYM", "PYM", C, plan.PlanYearId, null, Guid.Empty) { OpenFilePath = path };
            }
            // PlanTime cells such as "3月|5月" list months, and each month becomes a time record
            // starting on the 1st.
            string[] safety = { "Safety", "PYM", "2", "3月|5月" }, welding = { "Welding", "PYM", "1", "6月" };

            // A row without its required name fails the form's check: the whole sheet is refused.
            var refused = Import(safety, welding, new[] { "", "PYM", "3", "7月" });
            // The blank name is in the third data row, which is sheet row 4 with the header as row
            // 1. One error is reported and no item is saved, because the sheet is refused as a
            // whole.
            Assert.False(refused.BeginWorkSynchronization());
            Assert.Equal("第4行【培训项目名称】不能为空", Assert.Single(refused.Errors).ShowMessage);
            Assert.Empty(PlanYearDetail.Search<YM.PlanYearDetail>(C, PlanYearId: plan.PlanYearId));

            Assert.True(Import(safety, welding).BeginWorkSynchronization());
            var items = PlanYearDetail.Search<YM.PlanYearDetail>(C, PlanYearId: plan.PlanYearId).OrderBy(i => i.ClassName).ToList();
            // Year 2031 comes from the target plan year. CompanyType is expected to be "CS" for
            // every imported item.
            Assert.Equal(new[] { ("Safety", 2, "CS", 2031), ("Welding", 1, "CS", 2031) }, items.Select(i => (i.ClassName, i.CountTerm, i.CompanyType, i.YearInfo)));
            Assert.Equal(form, items[0].EditFormId);
            // "3月|5月" yields start times of 1 March and 1 May 2031 for the Safety item.
            Assert.Equal(new DateTime?[] { new DateTime(2031, 3, 1), new DateTime(2031, 5, 1) }, PlanYearTimes.Search<YM.PlanYearTimes>(C, PlanYearDetailId: items[0].PlanYearDetailId).Select(t => t.StartTime).OrderBy(t => t));
        }
    }
}
