/*
 * Exercises the monthly-plan business layer on a shared customer database. Plans and their entries
 * are saved, checked field by field before audit, copied with their costs, changed, published and
 * exported. NewDetail and NewAMC build entries and change records with fresh ids.
 * PublishedAndAdded sets up one published entry and one awaiting approval under a unit name chosen
 * per test, so unit-filtered queries see only that test's rows. Audit-completion tests call
 * OnAuditCompleted directly and read back the state it wrote, and export tests open the produced
 * Word or Excel file with NPOI to check its text or cells.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;
using NPOI.XWPF.Extractor;
using NPOI.XWPF.UserModel;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using CostModel = TortaVia.NetTrmp.TrainPlan.Model.PlanCost;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class PlanMonthTests
    {
        /// <summary>
        /// Customer token passed first to every business-layer call; the ledger test shadows it
        /// with a local constant.
        /// </summary>
        private const string C = EnvironmentFixture.Customer;

        /// <summary>A plan entry for May 2030 that passes every field rule of CheckDetailCanAudit.</summary>
        private static M.Detail NewDetail(Guid plan, string name) => new M.Detail
        {
            PlanMonthDetailId = Guid.NewGuid(), PlanMonthId = plan, LevelPlanId = Guid.NewGuid(), LevelPlan = "L01", YearInfo = 2030, MonthInfo = 5,
            ClassName = name, Content = "c", Purpose = "p", Place = "Hall A", Trainee = "t", CountTerm = 1, CountClassHour = 8, MinCountTrainee = 10, MaxCountTrainee = 20,
            DateBegin = new DateTime(2030, 5, 3), DateEnd = new DateTime(2030, 5, 4), ImpAddDeadline = new DateTime(2030, 5, 10), PlanChargerTime = DateTime.Now,
            TrainType = "a", TrainForm = "b", TeachForm = "c", EvaluationMode = "d", MajorType = "e", AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid()
        };

        /// <summary>
        /// Builds a change record for an entry. The type is the letter code the tests use ("A", "C"
        /// or "M"), and the reason may be blank to exercise the reason rule.
        /// </summary>
        private static M.AMCInfo NewAMC(Guid detail, string type, string reason) => new M.AMCInfo
        { AddModifyCancelId = Guid.NewGuid(), PlanMonthDetailId = detail, AddModifyCancelType = type, Reason = reason, Company = "PM", AddTime = DateTime.Now };

        [Fact]
        public void MonthlyPlanAndItsEntriesAreMaintained()
        {
            var info = new M.Info { PlanMonthID = Guid.NewGuid(), LevelFlowID = Guid.NewGuid(), LevelPlanID = Guid.NewGuid(), MoudleCode = "1", YearInfo = 2030, MonthInfo = 5, CompanyID = "PM", AddTime = DateTime.Now };
            Assert.True(Info.Add(C, info));
            var detail = NewDetail(info.PlanMonthID, "Safety");
            Assert.True(Detail.Add(C, detail));
            detail.Place = "Hall B";
            Assert.True(Detail.Update(C, detail));

            Assert.Equal(2030, Info.GetModel(C, info.PlanMonthID).YearInfo);
            Assert.Equal("Hall B", Detail.Search<M.Detail>(C, PlanMonthId: info.PlanMonthID, DelSign: 0).Single().Place);
            // GetPlanmonthSumNum counts the plan's entries, one here.
            Assert.Equal(1, Detail.GetPlanmonthSumNum(C, info.PlanMonthID));
            // AuditDO marks the entry approved, read back as AuditState 1.
            Assert.True(Detail.AuditDO(C, detail.PlanMonthDetailId));
            Assert.Equal(1, Detail.GetModel(C, detail.PlanMonthDetailId).AuditState);
        }

        [Fact]
        public void AnEntryIsCheckedFieldByFieldAndReportsTheFirstFault()
        {
            var detail = NewDetail(Guid.NewGuid(), "Rules");
            // The entry is never saved: CheckDetailCanAudit judges the object given and returns an
            // empty reason when every rule passes.
            Assert.True(Detail.CheckDetailCanAudit(C, detail, out string reason));
            Assert.Equal("", reason);
            // Two rules now fail at once: a start date in June for a May entry, and a missing
            // MajorType. Only the date is reported, so checking stops at the first failing rule
            // and dates come before MajorType.
            detail.DateBegin = new DateTime(2030, 6, 1);
            detail.MajorType = null;
            Assert.False(Detail.CheckDetailCanAudit(C, detail, out reason));
            Assert.Equal("计划【Rules】开始时间不能在该月之外", reason);
        }

        [Fact]
        public void AMonthlyPlanWithTheSameYearItemTwiceCannotBeAudited()
        {
            Guid plan = Guid.NewGuid(), yearItem = Guid.NewGuid();
            // A plan id with no entries fails with the no-plan message before any duplicate check.
            Assert.False(Info.CheckPlanMonthCanAudit(C, plan, out string reason));
            Assert.Equal("没有具体的计划", reason);
            foreach (var name in new[] { "A", "B" })
            {
                var d = NewDetail(plan, name);
                // Both entries point at the same year item, which the check reports under the
                // first entry's name, "A".
                d.PlanYearDetailId = yearItem;
                Detail.Add(C, d);
            }
            Assert.False(Info.CheckPlanMonthCanAudit(C, plan, out reason));
            Assert.Equal("计划【A】有多个，请检查", reason);
        }

        [Fact]
        public void CourseCheckNeedsACourseInEveryTerm()
        {
            var detail = NewDetail(Guid.NewGuid(), "Terms");
            // Two terms means a course is needed for Period 1 and for Period 2. With no course the
            // check names the entry; with only Period 1 it names term 2.
            detail.CountTerm = 2;
            Assert.False(Detail.CheckCourseCanAudit(C, detail, out string reason));
            Assert.Equal("计划【Terms】至少应该有一个课程", reason);
            // The course is found by the 月度计划 project type and the entry's id, even though the
            // entry itself was never saved.
            PlanCost.Course.AddList(C, new List<CostModel.Course> { new CostModel.Course { CourseId = Guid.NewGuid(), Year = 2030, ProjType = (int)Model.Enums.MoudleId.月度计划, ProjId = detail.PlanMonthDetailId, Period = 1, Name = "c1", ClassHour = 2, Cost = 10, CreateTime = DateTime.Now } });
            Assert.False(Detail.CheckCourseCanAudit(C, detail, out reason));
            Assert.Equal("计划【Terms】第【2】期没有发现对应课程，请检查", reason);
        }

        [Fact]
        public void CopiedEntryPointsBackToItsSourceAndTakesItsCosts()
        {
            var detail = NewDetail(Guid.NewGuid(), "Copy");
            Detail.Add(C, detail);
            // One other-cost row of 70 × 2 = 140 on the source entry, which the copy must carry.
            PlanCost.RestsCost.AddList(C, new List<CostModel.RestsCost> { new CostModel.RestsCost { Id = Guid.NewGuid(), Year = 2030, ProjType = (int)Model.Enums.MoudleId.月度计划, ProjId = detail.PlanMonthDetailId, OneCost = 70, Number = 2, CreateTime = DateTime.Now } });
            Guid newPlan = Guid.NewGuid();

            // CopyDetail returns the new entry id in copyId and stores the last argument, 2, as
            // the copy's SumPublishState.
            Assert.True(Detail.CopyDetail(C, detail.PlanMonthDetailId, newPlan, out Guid copyId, 2));

            // GetModelBySrcID finds the copy through the source entry's id, so the copy keeps a
            // link back to its source.
            var copy = Detail.GetModelBySrcID<M.Detail>(C, detail.PlanMonthDetailId);
            Assert.Equal((copyId, newPlan, 2), (copy.PlanMonthDetailId, copy.PlanMonthId, copy.SumPublishState));
            // The copied costs sit under the copy's id with the same 140 total.
            Assert.Equal(140m, new PlanCost.Helper.CostData(C, 2030, (int)Model.Enums.MoudleId.月度计划, copyId).SumAllCost);
        }

        [Fact]
        public void ChangesArePassedForAuditOnlyWithAReasonAndCountedPerEntry()
        {
            var detail = NewDetail(Guid.NewGuid(), "Change");
            Detail.Add(C, detail);
            // A reason of a single space fails the check, so a whitespace-only reason counts as
            // empty.
            var noReason = NewAMC(detail.PlanMonthDetailId, "C", " ");
            var cancel = NewAMC(detail.PlanMonthDetailId, "C", "weather");
            Assert.True(AMCInfo.Add(C, noReason) && AMCInfo.Add(C, cancel));

            Assert.False(AMCInfo.AMCCanSubmitAudit(C, noReason.AddModifyCancelId, out string reason, out _, out _));
            Assert.Equal("原因不能为空", reason);
            Assert.True(AMCInfo.AMCCanSubmitAudit(C, cancel.AddModifyCancelId, out reason, out _, out var entry));
            Assert.Equal(detail.PlanMonthDetailId, entry.PlanMonthDetailId);
            // Both change records on the entry are of type "C", so both come back in cancelled and
            // none in modified.
            var ids = AMCInfo.GetAMCPlanIds(C, new List<Guid> { detail.PlanMonthDetailId, Guid.NewGuid() }, out var modified, out var cancelled);
            Assert.Equal(2, ids.Count);
            Assert.Empty(modified);
            Assert.Equal(2, cancelled.Count);
        }

        [Fact]
        public void AttachmentsOfAChangeAreKept()
        {
            Guid change = Guid.NewGuid();
            var file = new M.AMCFile { AddModifyCancelFileId = Guid.NewGuid(), AddModifyCancelId = change, FileName = "approval.pdf", FilePath = Guid.NewGuid() };
            Assert.True(AMCFile.Add(C, file));
            Assert.True(AMCFile.Exists(C, file.AddModifyCancelFileId, change));
            // GetList returns a DataTable, so the file name is read by column name from its first
            // row.
            Assert.Equal("approval.pdf", AMCFile.GetList(C, AddModifyCancelId: change).Rows[0]["FileName"]);
            Assert.True(AMCFile.Delete(C, file.AddModifyCancelFileId));
            Assert.Empty(AMCFile.Search<M.AMCFile>(C, AddModifyCancelId: change));
        }

        [Fact]
        public void CachedAttachmentFollowsUpdateAndDelete()
        {
            var file = new M.AMCFile { AddModifyCancelFileId = Guid.NewGuid(), AddModifyCancelId = Guid.NewGuid(), FileName = "approval.pdf", FilePath = Guid.NewGuid() };
            Assert.True(AMCFile.Add(C, file));
            // GetModelByCache returns the new name after Update and null after Delete, so both
            // calls refresh or drop the cached attachment.
            Assert.Equal("approval.pdf", AMCFile.GetModelByCache(C, file.AddModifyCancelFileId).FileName);
            file.FileName = "revised.pdf";
            Assert.True(AMCFile.Update(C, file));
            Assert.Equal("revised.pdf", AMCFile.GetModelByCache(C, file.AddModifyCancelFileId).FileName);
            Assert.True(AMCFile.Delete(C, file.AddModifyCancelFileId));
            Assert.Null(AMCFile.GetModelByCache(C, file.AddModifyCancelFileId));
        }

        [Fact]
        public void PublishedEntriesAreFound()
        {
            Guid published = Guid.NewGuid();
            Assert.True(Publish.Add(C, new M.Publish { PublishID = Guid.NewGuid(), PlanMonthDetailId = published, AddTime = DateTime.Now }));
            // Only ids that have a Publish record come back; the random id is left out.
            Assert.Equal(new[] { published }, Publish.GetPublishedIds(C, new List<Guid> { published, Guid.NewGuid() }));
        }

        [Fact]
        public void ChangeSheetListsTheChangedFieldsInWord()
        {
            var original = NewDetail(Guid.NewGuid(), "Safety");
            var revised = NewDetail(original.PlanMonthId, "Safety");
            revised.Place = "Hall B";
            // The revised entry points at the original and differs from it only in Place.
            revised.PlanMonthDetailOriginId = original.PlanMonthDetailId;
            Guid form = revised.EditFormId;
            // The form is registered under the revised entry's EditFormId. Its Rules give the
            // titles the Word sheet uses for Place and ClassName.
            new CustomerForm.SQLServerDAL.FormInfo().Add(new CustomerForm.Model.FormInfo { FormId = form, Name = "月度计划", State = 1, CreatTime = DateTime.Now, Content =
                "{\"Title\":\"月度计划\",\"Rules\":[{\"field\":\"Place\",\"title\":\"培训地点\"},{\"field\":\"ClassName\",\"title\":\"项目名称\"}]}" });
            Detail.Add(C, original);
            Detail.Add(C, revised);
            // An "M" change on the original entry, which the revision refers to through
            // PlanMonthDetailOriginId.
            var change = NewAMC(original.PlanMonthDetailId, "M", "weather");
            AMCInfo.Add(C, change);

            // ExportModifyWord returns a file name relative to the application base directory,
            // without the .docx extension.
            string file = ExportModifyWordTemplate.ExportModifyWord(C, change.AddModifyCancelId);

            using (var stream = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file + ".docx")))
            {
                string text = new XWPFWordExtractor(new XWPFDocument(stream)).Text;
                Assert.Contains("Safety", text);
                Assert.Contains("调整", text);
                Assert.Contains("weather", text);
                // Only the changed field is listed with its form title; ClassName is the same in
                // both entries, so no line appears for it.
                Assert.Contains("培训地点调整为:Hall B", text);
                Assert.DoesNotContain("项目名称调整为", text);
            }
        }

        [Fact]
        public void CancellationSheetIsExportedWithoutARevision()
        {
            var original = NewDetail(Guid.NewGuid(), "Forklift");
            // Here the form hangs on the original's EditFormId, since a cancellation has no
            // revised entry.
            new CustomerForm.SQLServerDAL.FormInfo().Add(new CustomerForm.Model.FormInfo { FormId = original.EditFormId, Name = "月度计划", State = 1, CreatTime = DateTime.Now, Content =
                "{\"Title\":\"月度计划\",\"Rules\":[{\"field\":\"Place\",\"title\":\"培训地点\"}]}" });
            Detail.Add(C, original);
            var change = NewAMC(original.PlanMonthDetailId, "C", "no trainees");
            AMCInfo.Add(C, change);

            string file = ExportModifyWordTemplate.ExportModifyWord(C, change.AddModifyCancelId);

            using (var stream = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file + ".docx")))
            {
                string text = new XWPFWordExtractor(new XWPFDocument(stream)).Text;
                Assert.Contains("Forklift", text);
                Assert.Contains("取消", text);
            }
        }

        /// <summary>The company whose customer is "demo" (the audit callbacks find the customer by company).</summary>

        /// <summary>Two entries of one level and unit in June 2030: the first published, the second a new ("A") entry awaiting approval.</summary>
        private static (M.Detail published, M.Detail added, M.AMCInfo change) PublishedAndAdded(string unit)
        {
            var published = NewDetail(Guid.NewGuid(), "Published");
            var added = NewDetail(published.PlanMonthId, "Added");
            // Both entries move to June and share unit, company type "CT" and level plan, so
            // month, unit and level queries see them together.
            foreach (var d in new[] { published, added }) { d.MonthInfo = 6; d.HostUnitID = unit; d.CompanyType = "CT"; d.LevelPlanId = published.LevelPlanId; Assert.True(Detail.Add(C, d)); }
            // Only the first entry is published; the second gets a pending "A" change instead.
            Assert.True(Publish.Add(C, new M.Publish { PublishID = Guid.NewGuid(), PlanMonthDetailId = published.PlanMonthDetailId, AddTime = DateTime.Now }));
            var change = NewAMC(added.PlanMonthDetailId, "A", "new class");
            Assert.True(AMCInfo.Add(C, change));
            return (published, added, change);
        }

        [Fact]
        public void EntriesAreReadWithTheirPublishAndChangeRecords()
        {
            var (published, added, change) = PublishedAndAdded("PMV");

            // Sorted by ClassName so "Added" comes first, whatever order the search returns.
            var found = DetailAllInfo.Search<M.DetailAllInfo>(C, PMID: published.PlanMonthId).OrderBy(d => d.ClassName).ToArray();
            Assert.Equal(new[] { "Added", "Published" }, found.Select(d => d.ClassName));
            // The added entry carries its change id and type but no publish id. The published one
            // carries a publish id and an OldPMDID equal to its own id.
            Assert.Equal((change.AddModifyCancelId, "A", (Guid?)null), (found[0].AMCID.Value, found[0].AMCType, found[0].PubID));
            Assert.NotNull(found[1].PubID);
            Assert.Equal(published.PlanMonthDetailId, found[1].OldPMDID);
            // The type-A list for June 2030, unit PMV, the shared level plan and company type "CT"
            // holds only the added entry, not the published one.
            var list = DetailAllInfo.GetAmcListA<DetailAllInfo.DetailAllInfoEx>(C, 2030, 6, "PMV", new[] { published.LevelPlanId }, new[] { "CT" }, null);
            Assert.Equal(added.PlanMonthDetailId, list.Single().PlanMonthDetailId);
        }

        [Fact]
        public void OnlyAPublishedOrApprovedEntryIsTheRealOne()
        {
            var (published, added, _) = PublishedAndAdded("PMR");

            // A published entry is its own real entry; an added one fails until its change is
            // approved.
            Assert.True(Info.GetRealDetailID(C, published.PlanMonthDetailId, out string reason, out M.Detail real));
            Assert.Equal("Published", real.ClassName);
            Assert.False(Info.GetRealDetailID(C, added.PlanMonthDetailId, out reason, out real));
            Assert.Equal("计划新增尚未审核通过", reason);
        }

        [Fact]
        public void ApprovedNewEntryGetsItsClassCodeAndIsPassed()
        {
            var (_, added, change) = PublishedAndAdded("PMA");

            // Called directly with the change id, an empty second id and the demo company, the
            // audit callback approves the added entry.
            new AMCInfo().OnAuditCompleted(change.AddModifyCancelId, Guid.Empty, EnvironmentFixture.DemoCompany());

            var entry = Detail.GetModel(C, added.PlanMonthDetailId);
            // The class code written begins with the entry's LevelPlan "L01", and AuditState
            // becomes 1.
            Assert.Equal(("L01Z30-000", 1), (entry.ClassCode, entry.AuditState));
        }

        [Fact]
        public void ApprovedMonthlyPlanWithoutAFlowIsCopiedAsSubmitted()
        {
            var info = new M.Info { PlanMonthID = Guid.NewGuid(), LevelFlowID = Guid.NewGuid(), LevelPlanID = Guid.NewGuid(), MoudleCode = "1", YearInfo = 2030, MonthInfo = 7, CompanyID = "PMF", AddTime = DateTime.Now };
            Assert.True(Info.Add(C, info));
            Assert.True(Detail.Add(C, NewDetail(info.PlanMonthID, "Flowless")));
            Assert.True(Summary.MTC_Association.Add(C, new Model.Summary.MTC_Association { MTCAssociationId = Guid.NewGuid(), LevelTypeId = info.LevelPlanID, MoudleCode = 1, CompanyType = "-1", SpecialCompanyId = "PMF", IsSummary = 0, AddTime = DateTime.Now }));

            // After the callback the plan itself is approved. A copy then exists under CompanyID
            // "0" with the same level plan, SumPublishState 2, and the entry copied.
            new Info().OnAuditCompleted(info.PlanMonthID, Guid.Empty, EnvironmentFixture.DemoCompany());

            Assert.Equal(1, Info.GetModel(C, info.PlanMonthID).AuditState);
            var copy = Info.Search<M.Info>(C, CompanyID: "0", LevelPlanID: info.LevelPlanID).Single();
            Assert.Equal((2, 1), (copy.SumPublishState, copy.AuditState));
            Assert.Equal("Flowless", Detail.Search<M.Detail>(C, PlanMonthId: copy.PlanMonthID).Single().ClassName);
        }

        [Fact]
        public void ImplementedEntriesAreListedWithTheirImplementation()
        {
            var (published, _, _) = PublishedAndAdded("PMX");
            // Moving the entry to 2029 and saving it keeps it apart, in the year query, from the
            // 2030 entries other tests leave.
            published.YearInfo = 2029;
            Assert.True(Detail.Update(C, published));
            // The implementation refers to the entry through both ResolveDetailId and
            // PlanDetailId.
            var imp = new Model.TrainImplement.TrainImplement { ImpId = Guid.NewGuid(), TrainProgramId = Guid.NewGuid(), ResolveDetailId = published.PlanMonthDetailId, PlanDetailId = published.PlanMonthDetailId, AuditState = 1, CreateTime = DateTime.Now };
            Assert.True(TrainImplement.TrainImplement.Add(C, imp));

            // GetImpList finds the entry by year and its HostUnitID "PMX" and joins in the
            // implementation's id.
            var listed = DetailAllInfo.GetImpList<DetailAllInfo.DetailAllInfoWithImp>(C, 2029, CompanyID: "PMX").Single();
            Assert.Equal((imp.ImpId, "Published"), (listed.ImpId.Value, listed.ClassName));
        }

        /// <summary>
        /// The ledger and per-unit exports read every implementation of the customer, so they run on a customer
        /// database of their own: other tests leave implementations whose month entry is gone.
        /// </summary>
        [Fact]
        public void LedgerAndUnitExportsShowTheEntryWithItsImplementation()
        {
            const string C = "nettrmp.app.customer.sjzlh";
            // Built here instead of through PublishedAndAdded, because that helper writes to the
            // class's customer rather than the local one.
            var published = NewDetail(Guid.NewGuid(), "Published");
            published.YearInfo = 2029; published.MonthInfo = 6; published.HostUnitID = "PMX"; published.CompanyType = "CT";
            Assert.True(Detail.Add(C, published));
            Assert.True(Publish.Add(C, new M.Publish { PublishID = Guid.NewGuid(), PlanMonthDetailId = published.PlanMonthDetailId, AddTime = DateTime.Now }));
            Assert.True(TrainImplement.TrainImplement.Add(C, new Model.TrainImplement.TrainImplement { ImpId = Guid.NewGuid(), TrainProgramId = Guid.NewGuid(), ResolveDetailId = published.PlanMonthDetailId, PlanDetailId = published.PlanMonthDetailId, AuditState = 1, CreateTime = DateTime.Now }));
            // Implementation info points at the entry by PMID. Its single period has 6 hours and a
            // cost of 250, and two students enrol in it.
            var info = new Model.Implement.Info { ImpId = Guid.NewGuid(), PMID = published.PlanMonthDetailId, AuditState = 1, CreateTime = DateTime.Now };
            var period = new Model.Implement.Period { PeriodId = Guid.NewGuid(), ImpId = info.ImpId, PeriodNum = 1, AuditState = 1, CreateTime = DateTime.Now, CountClassHour = 6, Cost = 250 };
            Assert.True(Implement.Info.Add(C, info) && Implement.Period.Add(C, period));
            foreach (var user in new[] { "pmx1", "pmx2" }) Assert.True(Implement.Student.Add(C, new Model.Implement.Student { StudentId = Guid.NewGuid(), ImpId = info.ImpId, PeriodId = period.PeriodId, Username = user, CreateTime = DateTime.Now }));
            // The company is added only if GetModel finds none, so a second run does not add it
            // twice.
            if (NetTrmp.Common.BLL.Company.GetModel("PMX") == null) NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "PMX", Name = "Plant PMX", Parent = "0", State = 1 });
            string ledger = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx"), units = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            // Both exports take the same filters and differ only in sort field and output file.
            var exports = new TortaVia.Office.Excel.Export[] {
                new ExportPlanMonth { CustomerToken = C, CompanyId = "PMX", Yearinfo = 2029, ModelCode = "-1", ApplicationStatus = "所有", ProjectSource = "所有", MonthValue = "0", SortField1s = "ClassName", SaveFilePath = ledger },
                new ExportCompany { CustomerToken = C, CompanyId = "PMX", Yearinfo = 2029, ModelCode = "-1", ApplicationStatus = "所有", ProjectSource = "所有", MonthValue = "0", SortField1s = "CompanyName", SaveFilePath = units } };
            // Each export runs synchronously; the failure message joins every error's message and
            // exception.
            foreach (var export in exports) Assert.True(export.BeginWorkSynchronization(), string.Join(";", export.Errors.Select(e => e.ShowMessage + e.Exception)));
            using (var s = File.OpenRead(ledger))
            {
                var sheet = NPOI.SS.UserModel.WorkbookFactory.Create(s).GetSheetAt(0);
                // LastRowNum 1 means a header row and exactly one data row.
                Assert.Equal(1, sheet.LastRowNum);
                // Cells are compared through ToString, so numbers are checked as their text.
                Assert.Equal(new[] { "Published", "20", "0", "8", "0", "原始填报", "已完成" }, new[] { 1, 19, 20, 21, 22, 25, 26 }.Select(c => sheet.GetRow(1).GetCell(c).ToString()));
            }
            using (var s = File.OpenRead(units))
            {
                var sheet = NPOI.SS.UserModel.WorkbookFactory.Create(s).GetSheetAt(0);
                Assert.Equal(1, sheet.LastRowNum);
                // Columns 1 to 12 of the unit sheet's data row, percentages included, are compared
                // as text.
                Assert.Equal(new[] { "Plant PMX", "1", "1", "100%", "0%", "0%", "20", "2", "8", "6", "0", "250" }, Enumerable.Range(1, 12).Select(c => sheet.GetRow(1).GetCell(c).ToString()));
            }
        }

        [Fact]
        public void InHouseTeachersAreSummedOverApprovedImplementations()
        {
            var (published, _, _) = PublishedAndAdded("PMT");
            // The entry and its implementation both get AuditState 1 before the teacher totals are
            // read.
            published.AuditState = 1;
            Assert.True(Detail.Update(C, published));
            var imp = new Model.Implement.Info { ImpId = Guid.NewGuid(), PMID = published.PlanMonthDetailId, AuditState = 1, CreateTime = DateTime.Now };
            Assert.True(Implement.Info.Add(C, imp));
            Guid course = Guid.NewGuid();
            // The course hangs under the implementation id with project type 602600: 3 hours at
            // 100.
            PlanCost.Course.AddList(C, new List<CostModel.Course> { new CostModel.Course { CourseId = course, Year = 2030, ProjType = 602600, ProjId = imp.ImpId, Period = 1, Name = "c1", ClassHour = 3, Cost = 100, CreateTime = DateTime.Now } });
            Assert.True(PlanCost.Teacher.Add(C, new CostModel.Teacher { Id = Guid.NewGuid(), CourseId = course, ProjId = imp.ImpId, TeacherId = "pmt01", TeacherName = "Lin", CreateTime = DateTime.Now }));

            // Other tests share this customer, so the row is picked out by its teacher id. The
            // expected hours are 3, and the cost is 300 = 3 × 100.
            var row = TrainOut.TrainOut.GetSourceTeachers(C).AsEnumerable().Single(r => r.Field<string>("TeacherId") == "pmt01");
            Assert.Equal((3m, 300m), (Convert.ToDecimal(row["CountClassHour"]), Convert.ToDecimal(row["Cost"])));
        }
    }
}
