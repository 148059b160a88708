// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): T-SQL newid(), as text like every stored GUID.
using System;
using Mono.Data.Sqlite;

namespace TortaVia.Stubs.SqlServerOnSqlite.Functions
{
    [SqliteFunction(Name = "newid", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal sealed class NewIdFunction : SqliteFunction
    {
        public override object Invoke(object[] args) => Guid.NewGuid().ToString("D");
    }
}
