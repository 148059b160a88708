/*
 * Integration tests for the training-plan business layer, run against the database, message queue,
 * cache and file root of a shared environment fixture. Each test builds its own records with fresh
 * Guids and its own years through small factories (NewPlan, NewDetail, Form, PlanImport). It then
 * calls the static BLL methods with the customer token C and checks the stored rows, cached models
 * or published messages. Audit tests subscribe a temporary queue through Listen before calling
 * OnAuditCompleted, then block on the returned function until the message arrives. Import and
 * export tests write xlsx files with NPOI under env.Root through Sheet and read the written
 * workbooks back to check individual cells.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.TrainPlan.BLL.Plan;
using Xunit;
using PlanBll = TortaVia.NetTrmp.TrainPlan.BLL.Plan.Plan;
using PlanModel = TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan;
using DetailModel = TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail;
using PublishModel = TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanPublish;
using StudentModel = TortaVia.NetTrmp.TrainPlan.Model.Plan.TrainingStudent;
using PlanIdModel = TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId;
using ModifyModel = TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify;
using ClearModel = TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanClear;
using ResolveModel = TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolve;
using ResolveDetailModel = TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// xUnit gives every class in the "environment" collection the same EnvironmentFixture instance
    /// and runs those classes one after another, so these tests share one database and queue but
    /// never run at the same time as other members of the collection.
    /// </summary>
    [Collection("environment")]
    public class PlanTests
    {
        /// <summary>
        /// Customer token passed as the first argument to the BLL calls below; the audit callbacks
        /// take a company instead, which is why the company field exists alongside it.
        /// </summary>
        private const string C = EnvironmentFixture.Customer;
        private readonly EnvironmentFixture env;
        /// <summary>The company whose customer is "demo" (the audit callbacks find the customer by company).</summary>
        private readonly string company;

        public PlanTests(EnvironmentFixture env)
        {
            this.env = env;
            // Resolved once per test instance, because xUnit creates a new PlanTests object for
            // every test.
            company = EnvironmentFixture.DemoCompany();
        }

        /// <summary>
        /// The plan's CompanyID is the demo company with ":1" appended, so it differs from the
        /// plain company string; the first test relies on that difference when it searches with and
        /// without CompanyBool. The audit state starts at 1, which is the value the published-plan
        /// test later expects on the queue.
        /// </summary>
        private PlanModel NewPlan(int year) => new PlanModel { PlanId = Guid.NewGuid(), LevelPlanId = Guid.NewGuid(), MoudleCode = "1", YearInfo = year, CompanyID = company + ":1", AuditState = 1, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };

        /// <summary>
        /// PlanTime "1月|3月" is what TrainingStudent.SaveList turns into the month bits checked as
        /// 10 in the student test (month 1 gives 2, month 3 gives 8). YearInfo is fixed at 2030, so
        /// callers that filter by year overwrite it.
        /// </summary>
        private static DetailModel NewDetail(Guid planId, string name) => new DetailModel { PlanDetailId = Guid.NewGuid(), PlanId = planId, YearInfo = 2030, ClassName = name, PlanType = 2, PlanTime = "1月|3月", AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root/>" };

        /// <summary>Subscribes a temporary queue to a message type and returns the first message the filter accepts.</summary>
        private static Func<T> Listen<T>(string messageTypeId, Func<T, bool> accept)
        {
            // Written on the queue's consumer callback and read only after done.Wait returns, so
            // the value stored before done.Set is the one the caller sees.
            T got = default(T);
            var done = new ManualResetEventSlim();
            // Each call creates a new temporary queue with a random id bound with "#" on a topic
            // exchange, so it receives every message of the given type; the filter picks the one
            // belonging to this test.
            NetTrmpEnvironment.MessageQueue.SetCustomer(new CustomerSetting<T>
            {
                CustomerQueueId = "test-plan-" + Guid.NewGuid().ToString("N"), TempCustomer = true, RouteKey = "#", ExchangeType = ExchangeTypeEnum.Topic, MessageTypeId = messageTypeId,
                Action = (key, msg) => { if (accept(msg)) { got = msg; done.Set(); } return true; }
            });
            // The subscription is made before this is returned, so a test must call Listen before
            // the action that publishes. Calling the returned function fails the test if no
            // accepted message arrives within 10 seconds.
            return () => { Assert.True(done.Wait(10000)); return got; };
        }

        [Fact]
        public void PlanIsMaintainedAndSearchedWithItsSubCompanies()
        {
            // Year 2040 is used by no other test in this class, so the year-filtered searches
            // below can expect exactly this plan.
            var plan = NewPlan(2040);
            Assert.True(PlanBll.Add(C, plan));
            Assert.True(PlanBll.Exists(C, plan.PlanId, YearInfo: 2040));
            // Searching by the plain company finds nothing, because the plan's CompanyID carries
            // the ":1" suffix; the next line shows that CompanyBool: false makes the same search
            // find it.
            Assert.Empty(PlanBll.Search<PlanModel>(C, YearInfo: 2040, CompanyID: company));
            Assert.Single(PlanBll.Search<PlanModel>(C, YearInfo: 2040, CompanyID: company, CompanyBool: false));
            plan.AuditState = 3;
            Assert.True(PlanBll.Update(C, plan));
            Assert.Equal(3, PlanBll.GetModel(C, plan.PlanId).AuditState);
            // Delete removes the row outright here: GetModel returns null afterwards, unlike the
            // detail delete in the soft-delete test.
            Assert.True(PlanBll.Delete(C, plan.PlanId));
            Assert.Null(PlanBll.GetModel(C, plan.PlanId));
        }

        [Fact]
        public void ApprovedPlanIsPublishedOnTheQueue()
        {
            var plan = NewPlan(2041);
            Assert.True(PlanBll.Add(C, plan));
            // A detail is attached before the audit callback runs; the plan is then passed with
            // its own CompanyID, not the demo company.
            Assert.True(PlanDetail.Add(C, NewDetail(plan.PlanId, "approved")));
            var message = Listen<PlanModel>(PlanModel.MessageTypeId, m => m.PlanId == plan.PlanId);

            // Guid.Empty is passed as the second argument in every OnAuditCompleted call in this
            // class.
            new PlanBll().OnAuditCompleted(plan.PlanId, Guid.Empty, plan.CompanyID);

            // The published copy keeps AuditState 1 from NewPlan.
            Assert.Equal(1, message().AuditState);
        }

        [Fact]
        public void DetailIsSavedAndSoftDeletedWithItsPlan()
        {
            var plan = NewPlan(2042);
            Assert.True(PlanBll.Add(C, plan));
            var detail = NewDetail(plan.PlanId, "detail");
            Assert.True(PlanDetail.Add(C, detail));
            Assert.Equal("detail", PlanDetail.GetModel(C, detail.PlanDetailId).ClassName);
            // Deleting by the plan id removes the plan's details (GetModel then returns null) and
            // marks the plan itself with DelSign 1 rather than removing it.
            Assert.True(PlanDetail.Delete(C, plan.PlanId, Guid.Empty, "admin"));
            Assert.Null(PlanDetail.GetModel(C, detail.PlanDetailId));
            Assert.Equal(1, PlanBll.GetModel(C, plan.PlanId).DelSign);
        }

        [Fact]
        public void PublishRecordIsMaintainedAndItsApprovalPublished()
        {
            var record = new PublishModel { ID = Guid.NewGuid(), YearInfo = 2043, AuditState = 1, Creator = "admin", CreateTime = DateTime.Now, DelSign = 0 };
            Assert.True(PlanPublish.Add(C, record));
            Assert.Single(PlanPublish.Search<PublishModel>(C, YearInfo: 2043));
            var message = Listen<PublishModel>(PublishModel.MessageTypeId, m => m.ID == record.ID);

            // The publish record's callback gets the demo company, unlike the plan callback, which
            // got the plan's suffixed CompanyID.
            new PlanPublish().OnAuditCompleted(record.ID, Guid.Empty, company);

            Assert.Equal(2043, message().YearInfo);
            record.AuditState = 3;
            Assert.True(PlanPublish.Update(C, record));
            Assert.Equal(3, PlanPublish.GetModel(C, record.ID).AuditState);
            Assert.True(PlanPublish.Delete(C, record.ID));
            Assert.Null(PlanPublish.GetModel(C, record.ID));
        }

        [Fact]
        public void StudentsAreSavedWithTheirMonthsAndReset()
        {
            // Only the detail matters here; its PlanId is a random Guid with no stored plan behind
            // it, and students are then searched by the detail's PlanDetailId.
            var plan = NewDetail(Guid.NewGuid(), "students");
            TrainingStudent.SaveList(C, plan, new List<(string, string)> { ("s1", "一"), ("s2", "二") }, 1);
            var saved = TrainingStudent.Search<StudentModel>(C, PlanId: plan.PlanDetailId);
            Assert.Equal(2, saved.Count);
            // Every student gets the months of the detail's PlanTime "1月|3月": bit 1 (2) plus bit 3
            // (8) gives 10.
            Assert.All(saved, s => Assert.Equal(10, s.Months));
            // With isReset true the saved list replaces the earlier one: s1 is gone and only s2
            // remains.
            TrainingStudent.SaveList(C, plan, new List<(string, string)> { ("s2", "二") }, 1, isReset: true);
            Assert.Equal("s2", Assert.Single(TrainingStudent.Search<StudentModel>(C, PlanId: plan.PlanDetailId)).Username);
        }

        /// <summary>
        /// Every cell is written as a string, numbers included, so the importers under test read
        /// text cells. Each file gets a random name under env.Root and the path is returned for
        /// OpenFilePath.
        /// </summary>
        private string Sheet(params string[][] rows)
        {
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet();
            for (int r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++) row.CreateCell(c).SetCellValue(rows[r][c]);
            }
            string path = Path.Combine(env.Root, Guid.NewGuid().ToString("N") + ".xlsx");
            using (var file = File.Create(path)) book.Write(file);
            return path;
        }

        /// <summary>
        /// Header row of the transformation sheet; the export test reads columns 0, 6, 7, 8 and 13
        /// by these positions. There is no "计划外原因" column, which the rejection test relies on.
        /// </summary>
        private static readonly string[] Columns = { "培训项目名称", "培训对象", "总培训人次", "培训时间", "培训期数", "总学时", "主办单位", "主办单位名称", "承办单位", "承办单位名称", "专业类型", "人员类别", "培训类别", "重点项目", "培训内容", "备注" };

        [Fact]
        public void TransformedSheetIsExportedWithUnitNames()
        {
            // The host unit is looked up by LinkId: the sheet's 主办单位 cell holds "5151" and the
            // export then shows the company's ID "PLT1" and Name "Host Co".
            NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "PLT1", Name = "Host Co", Parent = "0", State = 1, LinkId = "5151" });
            var import = new PlanTransformation { OpenFilePath = Sheet(Columns,
                new[] { "安全培训", "班组长", "40", "3月", "2", "16", "5151", "", "ghost", "", "安全", "技能操作", "脱产", "是", "内容", "" }) };
            Assert.True(import.BeginWorkSynchronization());

            string path = Path.Combine(env.Root, "transformation.xlsx");
            // The export takes the rows collected by the import through addTransformationList, so
            // the import must run first.
            Assert.True(new ExportPlanTransformation { TransformationList = import.addTransformationList, SaveFilePath = path }.BeginWorkSynchronization());
            using (var s = File.OpenRead(path))
            {
                var row = WorkbookFactory.Create(s).GetSheetAt(0).GetRow(1);
                // The unknown 承办单位 is replaced by the not-found text in column 8, while the known
                // host gets both its ID and its name in columns 6 and 7.
                Assert.Equal(("安全培训", "PLT1", "Host Co", "ID未找到，请确认数据是否正确", "是"),
                    (row.GetCell(0).StringCellValue, row.GetCell(6).StringCellValue, row.GetCell(7).StringCellValue, row.GetCell(8).StringCellValue, row.GetCell(13).StringCellValue));
            }
        }

        [Fact]
        public void TransformationRejectsAnEmptySheetAndAMissingReasonColumn()
        {
            var empty = new PlanTransformation { OpenFilePath = Sheet(Columns) };
            // A sheet with only the header row fails with a single error whose IntValue is -1.
            Assert.False(empty.BeginWorkSynchronization());
            Assert.Equal(-1, Assert.Single(empty.Errors).IntValue);

            // With planType 1 the header is also used as the one data row; since Columns has no
            // 计划外原因 column, the import fails with one error naming that column.
            var unplanned = new PlanTransformation { planType = 1, OpenFilePath = Sheet(Columns, Columns) };
            Assert.False(unplanned.BeginWorkSynchronization());
            Assert.Contains("计划外原因", Assert.Single(unplanned.Errors).ShowMessage);
        }

        /// <summary>A custom form (fields: title) used by the plan import's target and by the detail export.</summary>
        private static Guid Form(string target, params (string type, string field, string title)[] rules)
        {
            // Each call makes a new form, so several tests can register forms without sharing one.
            Guid form = Guid.NewGuid();
            // Content is the form JSON with a Title and one rule per (type, field, title) triple,
            // in the order given; the title becomes the sheet column header that importers and
            // ExportData match to the field.
            new CustomerForm.SQLServerDAL.FormInfo().Add(new CustomerForm.Model.FormInfo { FormId = form, Name = "计划", State = 1, CreatTime = DateTime.Now,
                Content = "{\"Title\":\"计划\",\"Rules\":[" + string.Join(",", rules.Select(r => "{\"type\":\"" + r.type + "\",\"field\":\"" + r.field + "\",\"title\":\"" + r.title + "\"}")) + "]}" });
            // A null target makes a form that no import target uses, as the detail export test
            // needs; otherwise the form is registered as both edit and view form for that target
            // name.
            if (target != null)
                new CustomerForm.SQLServerDAL.UseInfo().Add(new CustomerForm.Model.UseInfo { UseId = Guid.NewGuid(), DirectShareId = PublicShare.Id, Priority = 1, TargetName = target, EditFormId = form, ViewFormId = form, CreatTime = DateTime.Now });
            return form;
        }

        /// <summary>
        /// Builds a plan import for the given target name, level and year, acting as "admin" in the
        /// demo company, with the sheet rows given.
        /// </summary>
        private ImportData PlanImport(string target, Guid level, int year, params string[][] rows) =>
            new ImportData(target, "admin", company, company, C, Guid.Empty, "602932", level, year, 0, null) { OpenFilePath = Sheet(rows) };

        [Fact]
        public void ImportedSheetBecomesPlansUnderOnePlanYear()
        {
            // A new level type per test keeps the PlanId and PlanDetail searches below limited to
            // this import.
            var level = new Model.Summary.LevelType { LevelTypeId = Guid.NewGuid(), LevelTypeName = "公司级", AddTime = DateTime.Now };
            Assert.True(Summary.LevelType.Add(C, level));
            Form("Test.PlanImport", ("input", "ClassName", "培训项目名称"), ("inputNumber", "CountTerm", "期数"), ("inputNumber", "PlanType", "计划类型"), ("input", "PlanOutReason", "计划外原因"));
            var head = new[] { "培训项目名称", "期数", "计划类型", "计划外原因" };

            // Two data rows: "安全" is planned (计划类型 0) with no reason, "消防" is unplanned (1) with
            // the reason "临时", so both are accepted.
            Assert.True(PlanImport("Test.PlanImport", level.LevelTypeId, 2044, head, new[] { "安全", "2", "0", "" }, new[] { "消防", "1", "1", "临时" }).BeginWorkSynchronization());
            // The whole sheet goes under a single plan-year record for the level and year, with
            // one plan per row under it (two plans on the next line).
            var yearRecord = Assert.Single(PlanId.Search<PlanIdModel>(C, LevelPlanId: level.LevelTypeId, YearInfo: 2044));
            Assert.Equal(2, PlanBll.Search<PlanModel>(C, PlanYearId: yearRecord.PlanYearId).Count);
            // Ordering by OrderNum gives the sheet's row order, so the numbers follow the rows.
            var details = PlanDetail.Search<DetailModel>(C, YearInfo: 2044, LevelPlanId: level.LevelTypeId).OrderBy(d => d.OrderNum).ToList();
            Assert.Equal(new[] { "安全", "消防" }, details.Select(d => d.ClassName));
            // The import fills CompanyType with "CS" for this import, and the 期数 text "2" becomes
            // CountTerm 2.
            Assert.Equal(("CS", 2), (details[0].CompanyType, details[0].CountTerm));

            // An unplanned row (计划类型 1) needs its reason: the whole sheet is refused.
            var refused = PlanImport("Test.PlanImport", level.LevelTypeId, 2045, head, new[] { "急救", "1", "1", "" });
            // The one row is unplanned with an empty reason, so the import reports a single error
            // and saves no detail for 2045.
            Assert.False(refused.BeginWorkSynchronization());
            Assert.Equal("计划外原因不可为空", Assert.Single(refused.Errors).ShowMessage);
            Assert.Empty(PlanDetail.Search<DetailModel>(C, YearInfo: 2045));
        }

        [Fact]
        public void SummarySheetIsImportedAsApprovedPlansOfEachUnit()
        {
            var level = new Model.Summary.LevelType { LevelTypeId = Guid.NewGuid(), LevelTypeName = "汇总级", AddTime = DateTime.Now };
            Assert.True(Summary.LevelType.Add(C, level));
            Form("Test.PlanSummaryImport", ("input", "ClassName", "培训项目名称"), ("input", "CompanyID", "单位"));
            // The summary importer sits in the Plan.Summary namespace and is given -1 where the
            // plan import above gives 0.
            var import = new Plan.Summary.ImportData("Test.PlanSummaryImport", "admin", company, company, C, Guid.Empty, "602932", level.LevelTypeId, 2048, -1, null)
            { OpenFilePath = Sheet(new[] { "培训项目名称", "单位" }, new[] { "甲班", "U1" }, new[] { "乙班", "U2" }) };

            Assert.True(import.BeginWorkSynchronization());
            var yearRecord = Assert.Single(PlanId.Search<PlanIdModel>(C, LevelPlanId: level.LevelTypeId, YearInfo: 2048));
            var plans = PlanBll.Search<PlanModel>(C, PlanYearId: yearRecord.PlanYearId);
            // The 单位 column sets each plan's CompanyID, so two rows with U1 and U2 give one plan
            // per unit.
            Assert.Equal(new[] { "U1", "U2" }, plans.Select(p => p.CompanyID).OrderBy(c => c));
            // Summary imports store plans already approved (AuditState 1) with PlanType 0.
            Assert.All(plans, p => Assert.Equal((1, 0), (p.AuditState, p.PlanType)));
        }

        [Fact]
        public void DetailsAreExportedInTheirFormsColumns()
        {
            // No target: this form only supplies the export's columns.
            Guid form = Form(null, ("input", "ClassName", "培训项目名称"), ("inputNumber", "CountTerm", "期数"));
            var item = new PlanDetailExport { ClassName = "导出", CountTerm = 3, ViewFormId = form, EditFormId = form };
            string path = Path.Combine(env.Root, "details.xlsx");
            Assert.True(new ExportData(new List<PlanDetailExport> { item }) { SaveFilePath = path }.BeginWorkSynchronization());
            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                // Header cells come from the rule titles in rule order, and values are written as
                // text, so CountTerm 3 reads back as "3".
                Assert.Equal(("培训项目名称", "期数"), (sheet.GetRow(0).GetCell(0).StringCellValue, sheet.GetRow(0).GetCell(1).StringCellValue));
                Assert.Equal(("导出", "3"), (sheet.GetRow(1).GetCell(0).StringCellValue, sheet.GetRow(1).GetCell(1).StringCellValue));
            }
        }

        [Fact]
        public void PlanYearIsMaintainedAndSummarySubmitWaitsForUnapprovedPlans()
        {
            var level = Guid.NewGuid();
            var record = new PlanIdModel { PlanYearId = Guid.NewGuid(), MoudleCode = "1", YearInfo = 2046, CompanyID = company, LevelPlan = "GS", LevelPlanId = level, AddTime = DateTime.Now };
            Assert.True(PlanId.Add(C, record));
            Assert.Single(PlanId.Search<PlanIdModel>(C, LevelPlanId: level));
            // With no plans yet under the level and year, the summary submit check passes.
            Assert.True(PlanId.VerifyDataWhenSumSubmit(C, "GS", level, 2046, out string message));

            var plan = NewPlan(2046);
            plan.LevelPlan = "GS";
            plan.LevelPlanId = level;
            // AuditState 0 leaves the plan unapproved, which is what the check below refuses.
            plan.AuditState = 0;
            Assert.True(PlanBll.Add(C, plan));
            Assert.True(PlanDetail.Add(C, NewDetail(plan.PlanId, "待审")));
            Assert.False(PlanId.VerifyDataWhenSumSubmit(C, "GS", level, 2046, out message));
            // The message quotes the detail's ClassName "待审", the only name given to anything in
            // this setup.
            Assert.StartsWith("“待审”等单位已申报计划，但未审核通过", message);
        }

        [Fact]
        public void ApprovedAdjustmentIsPublishedOnTheQueue()
        {
            var detail = NewDetail(Guid.NewGuid(), "adjusted");
            Assert.True(PlanDetail.Add(C, detail));
            // AddTime carries a time of day; the list query below matches it with the date string
            // "2047-05-06".
            var modify = new ModifyModel { PlanModifyId = Guid.NewGuid(), PlanDetailId = detail.PlanDetailId, Reason = "time", AuditState = 0, AddTime = new DateTime(2047, 5, 6, 10, 0, 0) };
            Assert.True(PlanModify.Add(C, modify));
            Assert.Single(PlanModify.PlanModifyList<ModifyModel>(C, PlanDetailId: detail.PlanDetailId, AddTime: "2047-05-06"));
            modify.AuditState = 1;
            // The adjustment is marked approved in storage before the audit callback reads it.
            Assert.True(PlanModify.Update(C, modify));
            var message = Listen<ModifyModel>(ModifyModel.MessageTypeId, m => m.PlanModifyId == modify.PlanModifyId);

            new PlanModify().OnAuditCompleted(modify.PlanModifyId, Guid.Empty, company);

            // The published adjustment carries the detail it belongs to.
            Assert.Equal(detail.PlanDetailId, message().PlanDetailId);
        }

        [Fact]
        public void ApprovedAdjustmentDropsTheLatestPeriodsBeyondTheNewCount()
        {
            var detail = NewDetail(Guid.NewGuid(), "fewer periods");
            // The adjustment lowers the detail to one period while its breakdown below still has
            // two.
            detail.CountTerm = 1;
            Assert.True(PlanDetail.Add(C, detail));
            var resolve = new ResolveModel { PlanResolveId = Guid.NewGuid(), PlanDetailId = detail.PlanDetailId, AddTime = DateTime.Now, PeriodNum = 2 };
            Assert.True(YearResolve.YearResolve.Add(C, resolve));
            var periods = new[] { 1, 2 }.Select(n => new ResolveDetailModel { ResolveDetailId = Guid.NewGuid(), PlanResolveId = resolve.PlanResolveId, PeriodNum = n, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root/>" }).ToList();
            periods.ForEach(p => Assert.True(YearResolve.YearResolveDetail.Add(C, p)));
            // Only the adjustment's approval and its detail id are set; the new period count comes
            // from the detail's CountTerm 1.
            var modify = new ModifyModel { PlanModifyId = Guid.NewGuid(), PlanDetailId = detail.PlanDetailId, AuditState = 1, AddTime = DateTime.Now };
            Assert.True(PlanModify.Add(C, modify));

            new PlanModify().OnAuditCompleted(modify.PlanModifyId, Guid.Empty, company);

            // With CountTerm 1 and two stored periods, the breakdown's PeriodNum drops from 2 to 1
            // and the period numbered 2 is deleted, while period 1 stays.
            Assert.Equal(1, YearResolve.YearResolve.GetModel(C, resolve.PlanResolveId).PeriodNum);
            Assert.NotNull(YearResolve.YearResolveDetail.GetModel(C, periods[0].ResolveDetailId));
            Assert.Null(YearResolve.YearResolveDetail.GetModel(C, periods[1].ResolveDetailId));
        }

        [Fact]
        public void CancellationIsRecordedAndFoundWithItsBreakdown()
        {
            var detail = Guid.NewGuid();
            // PlanDetailId is a fresh Guid with no stored detail, so the breakdown queries below
            // see only the rows this test adds.
            var clear = new ClearModel { PlanClearId = Guid.NewGuid(), PlanDetailId = detail, Reason = "停办", AuditState = 3, Creator = "admin", AddTime = DateTime.Now };
            Assert.True(PlanClear.Add(C, clear));
            // The three-argument Exists matches both the cancellation id and its detail; the
            // two-argument form is used after Delete.
            Assert.True(PlanClear.Exists(C, clear.PlanClearId, detail));
            clear.AuditState = 1;
            Assert.True(PlanClear.Update(C, clear));
            Assert.Equal("停办", Assert.Single(PlanClear.Search<ClearModel>(C, PlanDetailId: detail, AuditState: 1)).Reason);

            // No breakdown exists yet for the detail, so this reports false; it turns true once a
            // breakdown with one period is stored.
            Assert.False(PlanClear.GetResolvePlanNum(C, detail));
            var resolve = new ResolveModel { PlanResolveId = Guid.NewGuid(), PlanDetailId = detail, AddTime = DateTime.Now, PeriodNum = 1 };
            Assert.True(YearResolve.YearResolve.Add(C, resolve));
            Assert.True(YearResolve.YearResolveDetail.Add(C, new ResolveDetailModel { ResolveDetailId = Guid.NewGuid(), PlanResolveId = resolve.PlanResolveId, PeriodNum = 1, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root/>" }));
            Assert.True(PlanClear.GetResolvePlanNum(C, detail));
            Assert.Equal(1, Query.GetPlanResolCount(C, detail)); // counted by plan detail, as its callers pass it
            Assert.True(PlanClear.Delete(C, clear.PlanClearId));
            Assert.False(PlanClear.Exists(C, clear.PlanClearId));
        }

        [Fact]
        public void CachedCancellationFollowsUpdateAndDelete()
        {
            var clear = new ClearModel { PlanClearId = Guid.NewGuid(), PlanDetailId = Guid.NewGuid(), Reason = "停办", AuditState = 3, Creator = "admin", AddTime = DateTime.Now };
            Assert.True(PlanClear.Add(C, clear));
            // The cache must follow changes: after Update the cached model shows the new state,
            // and after Delete the cached lookup returns null.
            Assert.Equal(3, PlanClear.GetModelByCache(C, clear.PlanClearId).AuditState);
            clear.AuditState = 1;
            Assert.True(PlanClear.Update(C, clear));
            Assert.Equal(1, PlanClear.GetModelByCache(C, clear.PlanClearId).AuditState);
            Assert.True(PlanClear.Delete(C, clear.PlanClearId));
            Assert.Null(PlanClear.GetModelByCache(C, clear.PlanClearId));
        }

        [Fact]
        public void EditNotesKeepTheCachedUsernameAcrossLookups()
        {
            // The person's Name is what the edit notes show in place of the stored username
            // "pm01".
            Assert.True(NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "pm01", Name = "调整人", RegTime = DateTime.Now }));
            var detail = Guid.NewGuid();
            Assert.True(PlanModify.Add(C, new ModifyModel { PlanModifyId = Guid.NewGuid(), PlanDetailId = detail, AuditState = 1, UpdatePerson = "pm01", AddTime = DateTime.Now }));
            NetTrmpEnvironment.InProcessCache.Remove("planModifyKey-" + C); // the notes are cached once per customer
            Assert.Equal("调整人", Assert.Single(PlanClear.GetPlanEditMsg(C, detail)).UpdatePerson);
            // The second lookup is served from the cache filled by the first, and must still show
            // the name rather than the username.
            Assert.Equal("调整人", Assert.Single(PlanClear.GetPlanEditMsg(C, detail)).UpdatePerson);
        }

        [Fact]
        public void YearStatisticCountsStaffByWorkTypeAndTripDays()
        {
            // WorkType 管理 with LaborCategory 0 places this person in the row labelled 管理人员.
            Assert.True(NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "ys01", Name = "统计人", WorkType = "管理", LaborCategory = 0, RegTime = DateTime.Now }));
            // The trip runs from 1 March to 5 March 2022, which the export counts as 4 days (end
            // minus begin).
            Assert.True(TrainOutNew.TrainOutNew.Add(C, new Model.TrainOutNew.TrainOutNew { TrainOutId = Guid.NewGuid(), Username = "ys01", CompanyId = company, BeginTime = new DateTime(2022, 3, 1), EndTime = new DateTime(2022, 3, 5), AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() }));
            string path = Path.Combine(env.Root, "year-statistic.xlsx");
            Assert.True(new ExportYearStatistic { CustomerToken = C, SaveFilePath = path }.BeginWorkSynchronization());
            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                // The row is found by its label in column 1 rather than by position; GetCell(1)?.
                // skips rows without that cell.
                var manage = Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).First(r => r.GetCell(1)?.ToString() == "管理人员");
                // The checks use >= because the shared database can hold other people and trips
                // counted in the same row.
                Assert.True(int.Parse(manage.GetCell(3).ToString()) >= 1);  // 期末人数
                Assert.True(int.Parse(manage.GetCell(10).ToString()) >= 4);  // 总培训量（人·天）: the trip's 4 days
            }
        }

        [Fact]
        public void YearStatisticCountsDaysOfProjectsThatAreNotFullTime()
        {
            Assert.True(NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "ys03", Name = "统计人三", WorkType = "管理", LaborCategory = 0, RegTime = DateTime.Now }));
            // Two programs for the same person: one ends on 4 April, the other has no end date.
            foreach (DateTime? end in new DateTime?[] { new DateTime(2022, 4, 4), null })
            {
                var program = new Model.ImplementProcess.TrainingProgram { TrainingProgramId = Guid.NewGuid(), YearInfo = 2022, BeginTime = new DateTime(2022, 4, 1), EndTime = end, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
                Assert.True(ImplementProcess.TrainingProgram.Add(C, program));
                var imp = new Model.TrainImplement.TrainImplement { ImpId = Guid.NewGuid(), TrainProgramId = program.TrainingProgramId, CompanyId = company, AuditState = 1, CreateTime = DateTime.Now };
                Assert.True(TrainImplement.TrainImplement.Add(C, imp));
                Assert.True(TrainImplement.TrainImpStudent.Add(C, new Model.TrainImplement.TrainImpStudent { TrainStudentId = Guid.NewGuid(), TrainImpId = imp.ImpId, StudentId = "ys03", AddTime = DateTime.Now }));
            }
            string path = Path.Combine(env.Root, "year-statistic-other.xlsx");
            Assert.True(new ExportYearStatistic { CustomerToken = C, SaveFilePath = path }.BeginWorkSynchronization());
            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                var manage = Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).First(r => r.GetCell(1)?.ToString() == "管理人员");
                // The ended program spans 1 to 4 April, 3 days; the assertion requires at least
                // those 3.
                Assert.True(int.Parse(manage.GetCell(12).ToString()) >= 3);  // 非脱岗总培训量: the 3-day project
            }
        }

        [Fact]
        public void YearStatisticCountsOnlyProjectsOfItsYear()
        {
            Assert.True(NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "ys04", Name = "统计人五", WorkType = "管理", LaborCategory = 0, RegTime = DateTime.Now }));
            // Each year gets the same 3-day program for this person, so only the year filter can
            // make the totals differ.
            foreach (int year in new[] { 2038, 2039 })
            {
                var program = new Model.ImplementProcess.TrainingProgram { TrainingProgramId = Guid.NewGuid(), YearInfo = year, BeginTime = new DateTime(year, 4, 1), EndTime = new DateTime(year, 4, 4), AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
                Assert.True(ImplementProcess.TrainingProgram.Add(C, program));
                var imp = new Model.TrainImplement.TrainImplement { ImpId = Guid.NewGuid(), TrainProgramId = program.TrainingProgramId, CompanyId = company, AuditState = 1, CreateTime = DateTime.Now };
                Assert.True(TrainImplement.TrainImplement.Add(C, imp));
                Assert.True(TrainImplement.TrainImpStudent.Add(C, new Model.TrainImplement.TrainImpStudent { TrainStudentId = Guid.NewGuid(), TrainImpId = imp.ImpId, StudentId = "ys04", AddTime = DateTime.Now }));
            }
            string path = Path.Combine(env.Root, "year-statistic-2039.xlsx");
            Assert.True(new ExportYearStatistic { CustomerToken = C, SaveFilePath = path, YearInfo = 2039 }.BeginWorkSynchronization());
            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                var manage = Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).First(r => r.GetCell(1)?.ToString() == "管理人员");
                // Exactly "3": with YearInfo 2039 the 2038 program adds nothing.
                Assert.Equal("3", manage.GetCell(12).ToString());  // 非脱岗总培训量: the 2039 project's 3 days only
            }
        }

        [Fact]
        public void DranodexYearStatisticCountsAuditedContractStaff()
        {
            // LaborCategory 1 and Audited "1" differ from the plain export's people; this variant
            // counts such a person in 管理人员 with WorkType 经营管理.
            Assert.True(NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "yd01", Name = "统计人二", WorkType = "经营管理", LaborCategory = 1, Audited = "1", RegTime = DateTime.Now }));
            string path = Path.Combine(env.Root, "year-statistic-dranodex.xlsx");
            Assert.True(new ExportYearStatisticDranodex { CustomerToken = C, SaveFilePath = path }.BeginWorkSynchronization());
            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                var manage = Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).First(r => r.GetCell(1)?.ToString() == "管理人员");
                Assert.True(int.Parse(manage.GetCell(3).ToString()) >= 1);
            }
        }

        [Fact]
        public void DranodexYearStatisticCountsOnlyImplementationsOfItsYear()
        {
            Assert.True(NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "yd02", Name = "统计人四", WorkType = "经营管理", LaborCategory = 1, Audited = "1", RegTime = DateTime.Now }));
            foreach (int year in new[] { 2036, 2037 })
            {
                // These programs have no begin or end time, only a year and AuditState 1, so the
                // checked columns count programs and people rather than days.
                var program = new Model.ImplementProcess.TrainingProgram { TrainingProgramId = Guid.NewGuid(), YearInfo = year, AuditState = 1, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
                Assert.True(ImplementProcess.TrainingProgram.Add(C, program));
                var imp = new Model.TrainImplement.TrainImplement { ImpId = Guid.NewGuid(), TrainProgramId = program.TrainingProgramId, CompanyId = company, AuditState = 1, CreateTime = DateTime.Now };
                Assert.True(TrainImplement.TrainImplement.Add(C, imp));
                Assert.True(TrainImplement.TrainImpStudent.Add(C, new Model.TrainImplement.TrainImpStudent { TrainStudentId = Guid.NewGuid(), TrainImpId = imp.ImpId, StudentId = "yd02", AddTime = DateTime.Now }));
            }
            string path = Path.Combine(env.Root, "year-statistic-dranodex-2037.xlsx");
            Assert.True(new ExportYearStatisticDranodex { CustomerToken = C, SaveFilePath = path, YearInfo = 2037 }.BeginWorkSynchronization());
            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                var manage = Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).First(r => r.GetCell(1)?.ToString() == "管理人员");
                // other training, staff implemented, implementations: only the 2037 program's
                Assert.Equal(new[] { "1", "1", "1" }, new[] { 11, 13, 14 }.Select(i => manage.GetCell(i).ToString()));
            }
        }

        [Fact]
        public void TrackOfAnUnknownMonthPlanReportsItsAbsence()
        {
            string title = null;
            // A random month-plan id finds nothing: the method returns null and reports the reason
            // through error.
            Assert.Null(Common.PlanTrack.GetPlanMonthTrackData(C, company, Guid.NewGuid(), out string error, ref title));
            Assert.Equal("未找到对应的月度计划详细信息", error);
        }

        [Theory]
        [InlineData("A|B", new[] { "B", "C" }, true, true)]
        [InlineData("A", new[] { "B" }, true, false)]
        [InlineData("2", new[] { "1,2" }, false, true)]
        [InlineData("X", new[] { "全部", "Y" }, true, true)]
        public void DisplayFilterMatchesAnyItemOrTheWholeValue(string value, string[] where, bool split, bool shown)
        {
            Assert.Equal(shown, Query.DisplayThisData(value, where, split));
        }

        [Theory]
        [InlineData("专业技术", 2024, 7, "2412007")]
        [InlineData(null, 2030, 1234, "30161234")]
        public void ClassCodeJoinsYearTypeAndPaddedOrder(string type, int year, int order, string code)
        {
            Assert.Equal(code, PlanDetail.GetClassCode(type, year, order));
        }

        [Fact]
        public void MonthsBecomeBitsAndUnknownTextThrows()
        {
            // Month m sets bit m, so months 1 to 12 give 2 + 4 + ... + 4096 = 8190, and bit 0 is
            // never used.
            Assert.Equal(8190, TrainingStudent.GetMonthsValue(string.Join("|", Enumerable.Range(1, 12).Select(m => m + "月"))));
            // Text that names no month from 1 to 12 throws a plain Exception.
            Assert.Throws<Exception>(() => TrainingStudent.GetMonthsValue("13月"));
        }

        [Fact]
        public void ApprovedPlanYearCodesItsApprovedDetailsAndIsPublished()
        {
            var record = new PlanIdModel { PlanYearId = Guid.NewGuid(), MoudleCode = "1", YearInfo = 2049, CompanyID = company, LevelPlan = "GA", LevelPlanId = Guid.NewGuid(), AuditState = 1, AddTime = DateTime.Now };
            Assert.True(PlanId.Add(C, record));
            var plan = NewPlan(2049);
            plan.PlanYearId = record.PlanYearId;
            Assert.True(PlanBll.Add(C, plan));
            var details = new[] { "first", "second" }.Select(n => NewDetail(plan.PlanId, n)).ToArray();
            // BusinessType and YearInfo are set because the class code is built from them;
            // NewDetail alone gives 2030 and no type.
            foreach (var d in details) { d.BusinessType = "专业技术"; d.YearInfo = 2049; Assert.True(PlanDetail.Add(C, d)); }
            var message = Listen<PlanIdModel>(PlanIdModel.MessageTypeId, m => m.PlanYearId == record.PlanYearId);

            new PlanId().OnAuditCompleted(record.PlanYearId, Guid.Empty, company);

            Assert.Equal(2049, message().YearInfo);
            // Both details are found through the plan-year id, via their plan's PlanYearId.
            Assert.Equal(2, PlanDetail.GetPlanData(C, null, null, null, null, false, planYearId: record.PlanYearId).Rows.Count);
            // Each detail under the approved plan year gets a class code.
            Assert.All(details, d => Assert.False(string.IsNullOrEmpty(PlanDetail.GetModel(C, d.PlanDetailId).ClassCode)));
        }

        [Fact]
        public void CachedPlanYearFollowsUpdateAndDelete()
        {
            var record = new PlanIdModel { PlanYearId = Guid.NewGuid(), MoudleCode = "1", YearInfo = 2038, CompanyID = company, LevelPlan = "GA", LevelPlanId = Guid.NewGuid(), AuditState = 0, AddTime = DateTime.Now };
            Assert.True(PlanId.Add(C, record));
            Assert.Equal(0, PlanId.GetModelByCache(C, record.PlanYearId).AuditState);
            record.AuditState = 1;
            Assert.True(PlanId.Update(C, record));
            Assert.Equal(1, PlanId.GetModelByCache(C, record.PlanYearId).AuditState);
            Assert.True(PlanId.Delete(C, record.PlanYearId));
            Assert.Null(PlanId.GetModelByCache(C, record.PlanYearId));
        }

        [Fact]
        public void ApprovedPlanYearCodesItsDetailsByTheirOrderNumbers()
        {
            var record = new PlanIdModel { PlanYearId = Guid.NewGuid(), MoudleCode = "1", YearInfo = 2038, CompanyID = company, LevelPlan = "GA", LevelPlanId = Guid.NewGuid(), AuditState = 1, AddTime = DateTime.Now };
            Assert.True(PlanId.Add(C, record));
            var details = new DetailModel[2];
            for (int i = 0; i < details.Length; i++)
            {
                // Each detail sits under its own plan, but both plans share the plan year.
                var plan = NewPlan(2038); // one detail per plan, as the import makes them
                plan.PlanYearId = record.PlanYearId;
                Assert.True(PlanBll.Add(C, plan));
                details[i] = NewDetail(plan.PlanId, "detail" + i);
                details[i].BusinessType = "专业技术"; details[i].YearInfo = 2038; details[i].OrderNum = i + 1;
                Assert.True(PlanDetail.Add(C, details[i]));
            }

            new PlanId().OnAuditCompleted(record.PlanYearId, Guid.Empty, company);

            // the greatest order number is coded first
            Assert.Equal(new[] { "3812002", "3812001" }, details.Select(d => PlanDetail.GetModel(C, d.PlanDetailId).ClassCode));
        }

        [Fact]
        public void PlanCanBeAddedOnlyWhereItsSummarySettingIsKnown()
        {
            Guid level = Guid.NewGuid();
            // With no MTC_Association for the level, the summary flag is unknown and adding is
            // refused with this error.
            Assert.False(PlanId.IsCanAddPlan(C, 2049, level, 1, "PLA", out Guid node, out string error));
            Assert.Equal("获取是否需要汇总标识时出错，请联系系统管理员！", error);
            // The association matches the call's level, module code 1 and company "PLA"; IsSummary
            // 0 then allows adding.
            Assert.True(Summary.MTC_Association.Add(C, new Model.Summary.MTC_Association { MTCAssociationId = Guid.NewGuid(), LevelTypeId = level, MoudleCode = 1, CompanyType = "-1", SpecialCompanyId = "PLA", IsSummary = 0, AddTime = DateTime.Now }));

            Assert.True(PlanId.IsCanAddPlan(C, 2049, level, 1, "PLA", out node, out error));
            // When adding is allowed, node is Guid.Empty and error is the empty string.
            Assert.Equal((Guid.Empty, ""), (node, error));
        }
    }
}
