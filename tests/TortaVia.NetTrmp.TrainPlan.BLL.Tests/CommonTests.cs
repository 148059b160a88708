/*
 * Exercises the common business objects of the training plan module against the shared database.
 * It covers training types and their ordered details, operation records, rectification opinions
 * with read marks, skill levels, teaching fees and cached reads. It also covers year-plan
 * tracking, which combines plans, plan items, publication records, summary nodes and operation
 * records into a list of steps. Each test uses fresh Guids, its own year or distinct ids and
 * names, so its searches find only the rows it wrote.
 */
using System;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.BLL.Common;
using Xunit;
using CM = TortaVia.NetTrmp.TrainPlan.Model.Common;
using DetailModel = TortaVia.NetTrmp.TrainPlan.Model.Common.TrainTypeDetail;
using TypeModel = TortaVia.NetTrmp.TrainPlan.Model.Common.TrainTypeInfo;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class CommonTests
    {
        private const string C = EnvironmentFixture.Customer;

        [Fact]
        public void TrainTypesAndTheirDetailsAreMaintained()
        {
            var type = new TypeModel { ID = Guid.NewGuid(), TrainType = "Safety", Year = 2024, AddDate = DateTime.Now };
            Assert.True(TrainType.Add(C, type));
            type.Remark = "yearly";
            Assert.True(TrainType.Update(C, type));
            // The IsSearch flags switch on the type and year filters, and "Safe%" matches "Safety"
            // by prefix. The search must return exactly the one updated type.
            Assert.Equal("yearly", TrainType.Search<TypeModel>(C, IsSearchTrainType: true, TrainType: "Safe%", IsSearchYear: true, Year: 2024, DelSign: 0).Single().Remark);

            // The details are added out of order: "second" with OrderNum 2 goes in before "first"
            // with OrderNum 1.
            TrainTypeDetail.Add(C, new DetailModel { ID = Guid.NewGuid(), TypeID = type.ID, Name = "second", OrderNum = 2 });
            var first = new DetailModel { ID = Guid.NewGuid(), TypeID = type.ID, Name = "first", OrderNum = 1 };
            TrainTypeDetail.Add(C, first);
            // Search returns the details ordered by OrderNum, not by insertion order.
            Assert.Equal(new[] { "first", "second" }, TrainTypeDetail.Search<DetailModel>(C, TypeID: type.ID).Select(d => d.Name));

            Assert.True(TrainTypeDetail.Delete(C, first.ID));
            Assert.Null(TrainTypeDetail.GetModel(C, first.ID));
            Assert.True(TrainType.Delete(C, type.ID));
            // Once the type is deleted, Exists reports false.
            Assert.False(TrainType.Exists(C, type.ID));
        }
            [Fact]
        public void OperationRecordsOfAProjectAreKept()
        {
            Guid proj = Guid.NewGuid(), step = Guid.NewGuid();
            var sent = new CM.OperationRecord { Id = Guid.NewGuid(), Year = 2052, ProjType = 3, ProjId = proj, StepId = step, State = 1, Msg = "sent", Creator = "op01", AddTime = DateTime.Now };
            Assert.True(OperationRecord.Add(C, sent));
            Assert.True(OperationRecord.Add(C, new CM.OperationRecord { Id = Guid.NewGuid(), Year = 2052, ProjType = 3, ProjId = proj, Proj2Id = Guid.NewGuid(), StepId = step, State = 2, Msg = "passed", Creator = "op02", AddTime = DateTime.Now }));
            // Both records share ProjId, so the search returns both. The states are sorted before
            // comparing because the order from Search is not part of the check.
            Assert.Equal(new[] { 1, 2 }, OperationRecord.Search<CM.OperationRecord>(C, ProjId: proj).Select(r => r.State).OrderBy(x => x));

            sent.Msg = "resent";
            Assert.True(OperationRecord.Update(C, sent));
            // GetModel locates the record by its id together with year, project type and project
            // id.
            Assert.Equal("resent", OperationRecord.GetModel(C, sent.Id, 2052, 3, proj).Msg);
            Assert.True(OperationRecord.Delete(C, sent.Id));
            // After Delete, the cached read also returns null.
            Assert.Null(OperationRecord.GetModelByCache(C, sent.Id));
        }

        [Fact]
        public void AYearPlanIsTrackedThroughItsSummaryRecordsToItsPublication()
        {
            Guid origin = Guid.NewGuid(), level = Guid.NewGuid(), node = Guid.NewGuid();
            // Adds a plan and one item with the given SumPublishState. The state 0 item uses
            // origin itself as its id; others get new ids but all name origin as their origin, so
            // they are versions of one item. All plans share level and node.
            Guid PlanAndItem(int state)
            {
                var plan = new Model.PlanYear.PlanYear { PlanYearId = Guid.NewGuid(), LevelPlanId = level, LevelFlowId = node, MoudleCode = "9161", YearInfo = 2053, CompanyID = "PTK", SumPublishState = state, Creator = "u1", AddTime = DateTime.Now };
                var item = new Model.PlanYear.PlanYearDetail { PlanYearDetailId = state == 0 ? origin : Guid.NewGuid(), PlanYearDetailOriginId = origin, PlanYearId = plan.PlanYearId, YearInfo = 2053, LevelPlanId = level, ClassName = "Safety", SumPublishState = state, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
                Assert.True(PlanYear.PlanYear.Add(C, plan) && PlanYear.PlanYearDetail.Add(C, item));
                return item.PlanYearDetailId;
            }
            PlanAndItem(0);
            // Publishes the version with state 2, which gives the track its publication record.
            Assert.True(PlanYear.PlanYearPublish.InsertBatch(C, new System.Collections.Generic.List<Guid> { PlanAndItem(2) }, "u1"));
            // The summary node's id is the plans' LevelFlowId, which is how the track finds the
            // summary step and takes its name from it.
            Assert.True(Summary.SummaryNode.Add(C, new Model.Summary.SummaryNode { SummaryNodeId = node, SummaryNodeName = "Unit summary", MoudleCode = 9161, IsHead = 1, AddTime = DateTime.Now }));
            // Marks level plans of company PTK for summary, with no company type filter ("-1").
            Assert.True(Summary.MTC_Association.Add(C, new Model.Summary.MTC_Association { MTCAssociationId = Guid.NewGuid(), LevelTypeId = level, MoudleCode = 9161, CompanyType = "-1", SpecialCompanyId = "PTK", IsSummary = 1, AddTime = DateTime.Now }));
            // Two operation records on origin at the summary node's step become the sub-steps of
            // the summary step, in the order they were added.
            foreach (var msg in new[] { "collected", "returned" })
                Assert.True(OperationRecord.Add(C, new CM.OperationRecord { Id = Guid.NewGuid(), Year = 2053, ProjType = 1, ProjId = origin, StepId = node, State = 1, Msg = msg, Creator = "u1", AddTime = DateTime.Now }));

            string title = null;
            var tracks = PlanTrack.GetPlanYearTrackData(C, "PTK", origin, out string error, ref title);

            // No error is reported, and the title quotes the item's ClassName.
            Assert.Equal(("", "\"Safety\"年度计划跟踪"), (error, title));
            Assert.Equal(new[] { "计划申报", "Unit summary", "计划发布", "关联月度计划" }, tracks.Select(t => t.StepName));
            Assert.Equal(new[] { "collected", "returned" }, tracks[1].SubTracks.Select(t => t.StepName));
            // The summary and publication steps are finished, while the first and last steps are
            // not. The last step is also open.
            Assert.Equal(new[] { false, true, true, false }, tracks.Select(t => t.IsFinish));
            Assert.True(tracks[3].IsOpen);
        }

        [Fact]
        public void RectificationsAreMarkedReadExceptTheReadersOwn()
        {
            Guid proj = Guid.NewGuid();
            CM.Rectification Opinion(string creator) => new CM.Rectification { RecitifiedId = Guid.NewGuid(), ProjType = 1, YearInfo = 2052, AuditNodeId = Guid.NewGuid(), ProjId = proj, Reason = "fix " + creator, Creator = creator, AddTime = DateTime.Now };
            CM.Rectification mine = Opinion("rc01"), theirs = Opinion("rc02");
            Assert.True(Rectification.Add(C, mine));
            Assert.True(Rectification.Add(C, theirs));

            // rc01 passes both opinions to UpdateReadState. Only rc02's opinion is marked read;
            // the reader's own stays at 0.
            Assert.True(Rectification.UpdateReadState(C, "rc01", new[] { mine.RecitifiedId.ToString(), theirs.RecitifiedId.ToString() }));
            Assert.Equal(new[] { ("rc01", 0), ("rc02", 1) }, Rectification.Search<CM.Rectification>(C, ProjId: proj).Select(r => (r.Creator, r.IsRead)).OrderBy(x => x.Item1));

            mine.Reason = "fixed";
            Assert.True(Rectification.Update(C, mine));
            Assert.Equal("fixed", Rectification.GetModel(C, mine.RecitifiedId, proj).Reason);
            Assert.True(Rectification.Delete(C, mine.RecitifiedId));
            Assert.Null(Rectification.GetModel(C, mine.RecitifiedId));
        }

        [Fact]
        public void SkillLevelsAreMaintained()
        {
            // Skill levels use integer ids, here 9101 and 9102, rather than Guids.
            var senior = new CM.SkillType { ID = 9101, Name = "Senior worker" };
            Assert.True(SkillType.Add(C, senior));
            Assert.True(SkillType.Add(C, new CM.SkillType { ID = 9102, Name = "Technician" }));
            Assert.True(SkillType.Exists(C, 9102));
            senior.Name = "Senior";
            Assert.True(SkillType.Update(C, senior));
            // The % pattern on Name finds the renamed level, and DelSign 0 limits the search to
            // rows not deleted.
            Assert.Equal("Senior", SkillType.Search<CM.SkillType>(C, Name: "Sen%", DelSign: 0).Single().Name);
            Assert.True(SkillType.Delete(C, 9101));
            Assert.Null(SkillType.GetModel(C, 9101));
        }

        [Fact]
        public void TeachingFeesReceivedAreKeptPerCostItem()
        {
            Guid cost = Guid.NewGuid();
            var fee = new TortaVia.NetTrmp.TrainPlan.Model.Cost.SalaryReceive { Id = Guid.NewGuid(), Creator = "admin", CreateTime = DateTime.Now, Year = 2052, Cost = 120.5m, Username = "sr01", RealName = "Feng", OrderNum = 1, CostID = cost };
            Assert.True(SalaryReceive.Add(C, fee));
            Assert.True(SalaryReceive.Add(C, new TortaVia.NetTrmp.TrainPlan.Model.Cost.SalaryReceive { Id = Guid.NewGuid(), Creator = "admin", CreateTime = DateTime.Now, Year = 2052, Cost = 80m, Username = "sr02", RealName = "Han", OrderNum = 2, CostID = cost }));
            // Fees of one cost item are read back by CostID and ordered by OrderNum before their
            // amounts are compared.
            Assert.Equal(new[] { 120.5m, 80m }, SalaryReceive.Search<TortaVia.NetTrmp.TrainPlan.Model.Cost.SalaryReceive>(C, IsSearchCostID: true, CostID: cost).OrderBy(f => f.OrderNum).Select(f => f.Cost.Value));

            fee.Cost = 150m;
            Assert.True(SalaryReceive.Update(C, fee));
            Assert.Equal(150m, SalaryReceive.GetModel(C, fee.Id).Cost);
            Assert.True(SalaryReceive.Delete(C, fee.Id));
            Assert.False(SalaryReceive.Exists(C, fee.Id));
        }

        [Fact]
        public void CachedTrainTypeDetailFollowsUpdatesAndDeletes()
        {
            // TypeID is a fresh Guid with no type row; the detail is stored without a matching
            // type.
            var detail = new DetailModel { ID = Guid.NewGuid(), TypeID = Guid.NewGuid(), Name = "old", OrderNum = 1 };
            TrainTypeDetail.Add(C, detail);
            Assert.Equal("old", TrainTypeDetail.GetModelByCache(C, detail.ID).Name);
            detail.Name = "new";
            Assert.True(TrainTypeDetail.Update(C, detail));
            // The entry was cached by the first read, so this read showing "new" means Update
            // refreshed or dropped the cached copy.
            Assert.Equal("new", TrainTypeDetail.GetModelByCache(C, detail.ID).Name);
            Assert.True(TrainTypeDetail.Delete(C, detail.ID));
            // Delete also removes the cached entry, and the cached read returns null.
            Assert.Null(TrainTypeDetail.GetModelByCache(C, detail.ID));
        }

        [Fact]
        public void AYearPlanIsTrackedWhenAnOlderVersionLostItsPlan()
        {
            Guid origin = Guid.NewGuid(), level = Guid.NewGuid();
            // This plan has SumPublishState 0, while the item version that belongs to it has state
            // 2 and is the version that gets published.
            var plan = new Model.PlanYear.PlanYear { PlanYearId = Guid.NewGuid(), LevelPlanId = level, LevelFlowId = Guid.NewGuid(), MoudleCode = "9161", YearInfo = 2054, CompanyID = "PTK", SumPublishState = 0, Creator = "u1", AddTime = DateTime.Now };
            Model.PlanYear.PlanYearDetail Item(Guid id, Guid planId, int state) => new Model.PlanYear.PlanYearDetail { PlanYearDetailId = id, PlanYearDetailOriginId = origin, PlanYearId = planId, YearInfo = 2054, LevelPlanId = level, ClassName = "Fire", SumPublishState = state, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            // The second version, with state 0, points to a plan id that has no row.
            Assert.True(PlanYear.PlanYear.Add(C, plan) && PlanYear.PlanYearDetail.Add(C, Item(origin, plan.PlanYearId, 2)) && PlanYear.PlanYearDetail.Add(C, Item(Guid.NewGuid(), Guid.NewGuid(), 0)));
            Assert.True(PlanYear.PlanYearPublish.InsertBatch(C, new System.Collections.Generic.List<Guid> { origin }, "u1"));

            string title = null;
            var tracks = PlanTrack.GetPlanYearTrackData(C, "PTK", origin, out string error, ref title);

            // Tracking still succeeds without an error and starts with the declaration step, even
            // though one version has no plan.
            Assert.Equal(("", "计划申报"), (error, tracks[0].StepName));
        }
    }
}
