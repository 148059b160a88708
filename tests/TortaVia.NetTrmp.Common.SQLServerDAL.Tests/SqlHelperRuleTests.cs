/*
 * Checks two SqlHelper rules: DoPageInfo turns a query into SQL that pages and sorts as a PageInfo
 * says while filling its RecordCount, and ExeMulitSqlWithTrans runs statements in one transaction
 * that is rolled back when any of them fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using Xunit;
using DB = TortaVia.NetTrmp.Common.DBUtility.SqlHelper;

namespace TortaVia.NetTrmp.Common.SQLServerDAL.Tests
{
    [Collection("main database")]
    public class SqlHelperRuleTests
    {
        private const string Insert = "insert into Company(ID, Name) values (@ID, @Name)";

        private static SqlParameter[] Company(string id) => new[] { new SqlParameter("@ID", id), new SqlParameter("@Name", "C" + id) };

        [Fact]
        public void PagingCountsAllRowsAndSortingFollowsPageInfo()
        {
            // The one insert is run with each of the three parameter sets, storing r1, r2 and r3.
            Assert.True(DB.ExeMulitSqlWithTrans(new[] { Insert }, new[] { "r1", "r2", "r3" }.Select(Company), true));
            const string sql = "select ID from Company where ID like 'r%'";

            var page = new PageInfo { IsPage = true, PageSize = 2, CurrentPageIndex = 1, SortField1 = "ID" };
            // With 3 rows, 2 per page and zero-based index 1, the second page holds only r3, while
            // RecordCount counts all 3.
            Assert.Equal(new[] { "r3" }, DB.ExecuteDataTable(DB.DoPageInfo(sql, null, page)).AsEnumerable().Select(r => r.Field<string>("ID")));
            Assert.Equal(3, page.RecordCount);

            var sorted = new PageInfo { SortField1 = "ID", SortType1 = Enums.SortType.DESC };
            // Without IsPage the sort still applies and every row comes back.
            Assert.Equal(new[] { "r3", "r2", "r1" }, DB.ExecuteDataTable(DB.DoPageInfo(sql, null, sorted)).AsEnumerable().Select(r => r.Field<string>("ID")));
        }

        [Fact]
        public void AFailingStatementRollsBackTheWholeTransaction()
        {
            var sqls = new List<string> { Insert, "insert into NoSuchTable(ID) values (@ID)" };
            // The first insert runs before the second fails on a table that does not exist; the
            // false result and the absent t1 show that the insert was undone.
            Assert.False(DB.ExeMulitSqlWithTrans(sqls, new[] { Company("t1"), Company("t1") }));
            Assert.False(DB.Exists("select count(1) from Company where ID=@ID", Company("t1")));
        }
    }
}
