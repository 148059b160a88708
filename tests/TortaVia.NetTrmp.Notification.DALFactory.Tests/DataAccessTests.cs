/*
 * Checks that the data-access factory, asked for the IMessageInfo interface, returns the SQL
 * Server MessageInfo class that the DAL setting selects.
 */
using TortaVia.NetTrmp.Notification.IDAL.Warning;
using Xunit;

namespace TortaVia.NetTrmp.Notification.DALFactory.Tests
{
    public class DataAccessTests
    {
        /// <summary>The DAL setting (SQLServerDAL) picks the class: IDAL.Warning.IMessageInfo → SQLServerDAL.Warning.MessageInfo.</summary>
        [Fact]
        public void FactoryCreatesSqlServerDalFromSetting()
        {
            Assert.IsType<SQLServerDAL.Warning.MessageInfo>(DataAccess.CreatDalInstace<IMessageInfo>());
        }
    }
}
