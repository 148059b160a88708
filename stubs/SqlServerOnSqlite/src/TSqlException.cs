// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): T-SQL the stand-in cannot run.
using System.Data.Common;

namespace TortaVia.Stubs.SqlServerOnSqlite
{
    public sealed class TSqlException : DbException
    {
        public TSqlException(string message) : base(message)
        {
        }
    }
}
