/*
 * Tests for year plan breakdowns and their detail rows, saved and read with the fixture's customer
 * token. The business and model classes share names, so aliases tell them apart. Breakdowns are
 * keyed by PlanResolveId, and some reads also filter on PlanDetailId. Deleted details still pass
 * Exists, but a breakdown no longer exists after its Delete.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.YearResolve;
using Resolve = TortaVia.NetTrmp.TrainPlan.BLL.YearResolve.YearResolve;
using ResolveModel = TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolve;
using DetailModel = TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class YearResolveTests
    {
        private const string C = EnvironmentFixture.Customer;

        /// <summary>
        /// Builds a detail row for the given breakdown; rows from it differ only in TrainName.
        /// </summary>
        private static DetailModel Detail(Guid resolveId, string name) => new DetailModel
        { ResolveDetailId = Guid.NewGuid(), PlanResolveId = resolveId, TrainName = name, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root/>" };

        /// <summary>
        /// SaveAutomaticDecom stores the breakdown and both details in one call. GetResolveCount
        /// for the plan detail returns 2, the number of detail rows. A page of size 1 at index 1,
        /// sorted by TrainName, holds exactly the class 2 row. GetResolveOrderNumber must be at
        /// least the OrderNumber 5 saved here.
        /// </summary>
        [Fact]
        public void BreakdownIsSavedWithItsDetailsAndCounted()
        {
            var planDetail = Guid.NewGuid();
            var resolve = new ResolveModel { PlanResolveId = Guid.NewGuid(), PlanDetailId = planDetail, Creator = "admin", AddTime = DateTime.Now, PeriodNum = 8, OrderNumber = 5 };
            var details = new List<DetailModel> { Detail(resolve.PlanResolveId, "class 1"), Detail(resolve.PlanResolveId, "class 2") };
            Assert.True(YearResolveDetail.SaveAutomaticDecom(C, new List<ResolveModel> { resolve }, details));

            Assert.True(Resolve.Exists(C, resolve.PlanResolveId, planDetail));
            Assert.Equal(2, Resolve.GetResolveCount(C, planDetail));
            var page = new PageInfo { IsPage = true, PageSize = 1, CurrentPageIndex = 1, SortField1 = "TrainName" };
            Assert.Equal("class 2", Assert.Single(YearResolveDetail.Search<DetailModel>(C, PlanResolveId: resolve.PlanResolveId, pageInfo: page)).TrainName);
            Assert.True(Resolve.GetResolveOrderNumber(C) >= 5);
        }

        /// <summary>
        /// Update on the same object raises PeriodNum from 4 to 6. Unlike the detail, the breakdown
        /// no longer exists after its Delete.
        /// </summary>
        [Fact]
        public void BreakdownIsMaintained()
        {
            var resolve = new ResolveModel { PlanResolveId = Guid.NewGuid(), PlanDetailId = Guid.NewGuid(), AddTime = DateTime.Now, PeriodNum = 4 };
            Assert.True(Resolve.Add(C, resolve));
            resolve.PeriodNum = 6;
            Assert.True(Resolve.Update(C, resolve));
            Assert.Equal(6, Resolve.GetModel(C, resolve.PlanResolveId).PeriodNum);

            var detail = Detail(resolve.PlanResolveId, "maintained");
            Assert.True(YearResolveDetail.Add(C, detail));
            Assert.NotNull(YearResolveDetail.GetModel(C, detail.ResolveDetailId));
            Assert.True(YearResolveDetail.Delete(C, detail.ResolveDetailId));
            // Delete is a soft delete (DelSign=1): GetModel no longer finds it, Exists still does.
            Assert.Null(YearResolveDetail.GetModel(C, detail.ResolveDetailId));
            Assert.True(YearResolveDetail.Exists(C, detail.ResolveDetailId));
            Assert.True(Resolve.Delete(C, resolve.PlanResolveId));
            Assert.False(Resolve.Exists(C, resolve.PlanResolveId));
        }

        /// <summary>
        /// GetModelByCache with a PlanDetailId finds the breakdown only under its own plan detail;
        /// a random one gives null.
        /// </summary>
        [Fact]
        public void CachedBreakdownIsReadPerPlanDetail()
        {
            var resolve = new ResolveModel { PlanResolveId = Guid.NewGuid(), PlanDetailId = Guid.NewGuid(), AddTime = DateTime.Now, PeriodNum = 4 };
            Assert.True(Resolve.Add(C, resolve));
            Assert.NotNull(Resolve.GetModelByCache(C, resolve.PlanResolveId, resolve.PlanDetailId));
            Assert.Null(Resolve.GetModelByCache(C, resolve.PlanResolveId, Guid.NewGuid()));
        }

        /// <summary>
        /// Both cached read forms, with and without PlanDetailId, must show 4, then 6 after Update,
        /// then null after Delete. So Update and Delete must keep both forms in step.
        /// </summary>
        [Fact]
        public void CachedBreakdownFollowsUpdateAndDelete()
        {
            var resolve = new ResolveModel { PlanResolveId = Guid.NewGuid(), PlanDetailId = Guid.NewGuid(), AddTime = DateTime.Now, PeriodNum = 4 };
            Assert.True(Resolve.Add(C, resolve));
            Assert.Equal(4, Resolve.GetModelByCache(C, resolve.PlanResolveId).PeriodNum);
            Assert.Equal(4, Resolve.GetModelByCache(C, resolve.PlanResolveId, resolve.PlanDetailId).PeriodNum);
            resolve.PeriodNum = 6;
            Assert.True(Resolve.Update(C, resolve));
            Assert.Equal(6, Resolve.GetModelByCache(C, resolve.PlanResolveId).PeriodNum);
            Assert.Equal(6, Resolve.GetModelByCache(C, resolve.PlanResolveId, resolve.PlanDetailId).PeriodNum);
            Assert.True(Resolve.Delete(C, resolve.PlanResolveId));
            Assert.Null(Resolve.GetModelByCache(C, resolve.PlanResolveId));
            Assert.Null(Resolve.GetModelByCache(C, resolve.PlanResolveId, resolve.PlanDetailId));
        }
    }
}
