// Stand-in for SQL Server: SQL Server cannot run here, so this DbProviderFactory runs the project's
// T-SQL on SQLite (Mono.Data.Sqlite from Mono, over Debian's libsqlite3-0). TortaVia.Utility's
// SqlHelper takes its factory from DbProviderFactories with the invariant name of the appSetting
// DbProviderInvariantName; App.config registers this class under "TortaVia.Stubs.SqlServerOnSqlite".
// A SQL Server connection string selects a database file: "Data Source" is a folder (relative to
// the application's base directory) and "Initial Catalog" the file name without ".db"; without an
// Initial Catalog, "Data Source" is the file itself.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace TortaVia.Stubs.SqlServerOnSqlite
{
    public sealed class SqlServerOnSqliteFactory : DbProviderFactory
    {
        public static readonly SqlServerOnSqliteFactory Instance = new SqlServerOnSqliteFactory();

        public override DbConnection CreateConnection() => new TSqlConnection();

        public override DbCommand CreateCommand() => new TSqlCommand();

        public override DbParameter CreateParameter() => new SqliteParameter();

        public override DbConnectionStringBuilder CreateConnectionStringBuilder() => new DbConnectionStringBuilder();
    }
}
