using System;
using System.IO;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Tests
{
    [Collection("customer database")]
    public class DBConnectionTests
    {
        [Fact]
        public void KnownCustomerGetsOneHelperOnItsOwnDatabase()
        {
            var helper = DBConnection.GetSqlHelper(CustomerDatabaseFixture.Customer);
            Assert.Same(helper, DBConnection.GetSqlHelper(CustomerDatabaseFixture.Customer));
            Assert.Contains("NetTrmp_demo", helper.ConnectionString);
            Assert.Equal(0L, Convert.ToInt64(helper.ExecuteScalar("select count(1) from tdTraMS_Common_CostType where 1=0")));
        }

        /// <summary>
        /// No settings file for the customer: the lookup throws, and nothing is cached, so every
        /// call fails the same way.
        /// </summary>
        [Fact]
        public void CustomerWithoutDatabaseSettingFailsOnEveryCall()
        {
            for (int i = 0; i < 2; i++)
                Assert.EndsWith("nobody.json", Assert.Throws<FileNotFoundException>(() => DBConnection.GetSqlHelper("nobody")).Message);
        }
    }
}
