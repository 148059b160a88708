/*
 * Takes cost types through add, a paged search, update, lookup by id and delete, using the
 * customer database that the shared fixture builds. The same list objects carry the ids from the
 * add step into the later steps.
 */
using System;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Common;
using CostTypeModel = TortaVia.NetTrmp.TrainPlan.Model.Common.CostType;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Tests
{
    [Collection("customer database")]
    public class CostTypeTests
    {
        private const string C = CustomerDatabaseFixture.Customer;

        [Fact]
        public void CostTypesAreAddedPagedUpdatedAndDeleted()
        {
            ICostType dal = DataAccess.CreatDalInstace<ICostType>();
            var types = Enumerable.Range(1, 3).Select(i => new CostTypeModel { Id = Guid.NewGuid(), ProjType = 77, Name = "fee" + i, OrderNum = i, creator = "admin", add_time = DateTime.Today }).ToList();
            foreach (var t in types) Assert.True(dal.Add(C, t));

            // With a page size of 2 in OrderNum order, page index 1 holds only fee3. That shows
            // pages count from 0, and RecordCount still reports all 3 matches.
            var page = new PageInfo { IsPage = true, PageSize = 2, CurrentPageIndex = 1, SortField1 = "OrderNum" };
            var found = dal.Search<CostTypeModel>(C, null, 77, null, null, null, null, null, false, null, false, null, null, page);
            Assert.Equal(3, page.RecordCount);
            Assert.Equal("fee3", Assert.Single(found).Name);

            types[0].Name = "renamed";
            // An update_person of only whitespace still lets the update succeed.
            types[0].update_person = "  ";
            Assert.True(dal.Update(C, types[0]));
            var updated = dal.Search<CostTypeModel>(C, types[0].Id, null, null, null, null, null, null, false, null, true, null, null, null);
            Assert.Equal("renamed", Assert.Single(updated).Name);

            Assert.True(dal.Delete(C, types[0].Id));
            Assert.False(dal.Exists(C, types[0].Id));
            // Deleting the same id a second time returns false, so Delete reports whether a row
            // was removed.
            Assert.False(dal.Delete(C, types[0].Id));
        }
    }
}
