/*
 * Reads DS, UID and the other fields from the log database JSON file on each property access, so
 * it can go to GetConnectionString like any IClassicSQLConnection.
 */
using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Connection
{
    public class LogDatabaseConnection : JsonSettingBase, IClassicSQLConnection
    {
        public LogDatabaseConnection(string path) : base(path)
        {
        }

        public string DS => Configuration.GetValue<string>("DS");

        public string UID => Configuration.GetValue<string>("UID");

        public string PWD => Configuration.GetValue<string>("PWD");

        public string DATABASE => Configuration.GetValue<string>("DATABASE");
    }
}
