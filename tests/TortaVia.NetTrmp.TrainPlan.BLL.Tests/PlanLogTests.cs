/*
 * Writes three operation-log records for one project, reads them back a page at a time, then
 * updates the first and deletes it.
 */
using System;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanLog;
using OperateModel = TortaVia.NetTrmp.TrainPlan.Model.PlanLog.Operate;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class PlanLogTests
    {
        private const string C = EnvironmentFixture.Customer;

        [Fact]
        public void OperationLogIsWrittenPagedUpdatedAndDeleted()
        {
            var proj = Guid.NewGuid();
            OperateModel Log(int i) => new OperateModel { RecordId = Guid.NewGuid(), ProjId = proj, ProjType = 1, Username = "admin", Content = "step" + i, AddTime = DateTime.Today.AddMinutes(i) };
            var first = Log(1);
            Assert.True(Operate.Add(C, first));
            Assert.True(Operate.Add(C, Log(2)));
            Assert.True(Operate.Add(C, Log(3)));

            // There are three records and PageSize is 2, yet a single row comes back, so
            // CurrentPageIndex 1 is the second page, counting from 0. Sorted by AddTime ascending,
            // that page holds only step3, and Search sets RecordCount to the full count of 3.
            var page = new PageInfo { IsPage = true, PageSize = 2, CurrentPageIndex = 1, SortField1 = "AddTime" };
            Assert.Equal("step3", Assert.Single(Operate.Search<OperateModel>(C, ProjId: proj, pageInfo: page)).Content);
            Assert.Equal(3, page.RecordCount);

            first.Content = "changed";
            Assert.True(Operate.Update(C, first));
            Assert.Equal("changed", Operate.GetModel(C, first.RecordId).Content);
            Assert.True(Operate.Delete(C, first.RecordId));
            Assert.Empty(Operate.Search<OperateModel>(C, RecordId: first.RecordId));
        }
    }
}
