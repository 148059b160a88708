// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): T-SQL getdate().
using System;
using Mono.Data.Sqlite;

namespace TortaVia.Stubs.SqlServerOnSqlite.Functions
{
    [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal sealed class GetDateFunction : SqliteFunction
    {
        public override object Invoke(object[] args) => SqlDate.ToText(DateTime.Now);
    }
}
