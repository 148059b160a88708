/*
 * Walks person records through the people data layer: three people in companies 7, 7:1 and 8 are
 * added, a paged search under company 7 is read, pa is updated and then deleted, and the deleted
 * row is checked in PeopleBackup.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.Model;
using Xunit;
using DB = TortaVia.NetTrmp.Common.DBUtility.SqlHelper;

namespace TortaVia.NetTrmp.Common.SQLServerDAL.Tests
{
    [Collection("main database")]
    public class PeopleTests
    {
        [Fact]
        public void PeopleAreAddedSearchedByPageUpdatedAndDeletedWithBackup()
        {
            var dal = new People();
            foreach (var (user, company) in new[] { ("pa", "7"), ("pb", "7:1"), ("pc", "8") })
                Assert.True(dal.Add(new Model.People { Username = user, Name = "N" + user, Password = "p", Audited = "1", Company = company, RegTime = DateTime.Now }));

            // company 7 with its sub-companies, second page of one row, by user name
            var page = new PageInfo { IsPage = true, PageSize = 1, CurrentPageIndex = 1, SortField1 = "Username" };
            DataTable found = dal.Search("p", "7", null, -1, -1, true, page);
            // pa and pb match; pc in company 8 does not, and RecordCount reports both, though the
            // page holds one.
            Assert.Equal(2, page.RecordCount);
            // Index 1 is the second page counting from zero, so after pa comes pb.
            Assert.Equal("pb", ((DataRow)Assert.Single(found.Rows))["Username"]);

            Assert.True(dal.Update(new Model.People { Username = "pa", Name = "Renamed", Password = "p", Audited = "0", Company = "7" }));
            Assert.Equal("Renamed", dal.GetPeopleFromUsernameOrWorkNo("pa").Rows[0]["Name"]);
            // pa, now with Audited "0", is the only person stored directly in company 7; pb
            // belongs to 7:1.
            Assert.Equal(0, dal.GetCountByCompanyId("7", 1, false));

            Assert.True(dal.Delete("pa"));
            Assert.False(dal.Exists("pa"));
            var backup = DB.ExecuteDataTable("select Name from PeopleBackup where Username=@Username", new[] { new SqlParameter("@Username", "pa") });
            // The backup holds the name as updated, so it is written from the row as it stood at
            // deletion.
            Assert.Equal("Renamed", backup.Rows[0]["Name"]);
        }
    }
}
