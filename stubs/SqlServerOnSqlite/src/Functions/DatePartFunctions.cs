// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): T-SQL year(d), month(d), day(d).
using System;
using Mono.Data.Sqlite;

namespace TortaVia.Stubs.SqlServerOnSqlite.Functions
{
    [SqliteFunction(Name = "year", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal sealed class YearFunction : SqliteFunction
    {
        public override object Invoke(object[] args) => SqlDate.Parse(args[0])?.Year ?? (object)DBNull.Value;
    }

    [SqliteFunction(Name = "month", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal sealed class MonthFunction : SqliteFunction
    {
        public override object Invoke(object[] args) => SqlDate.Parse(args[0])?.Month ?? (object)DBNull.Value;
    }

    [SqliteFunction(Name = "day", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal sealed class DayFunction : SqliteFunction
    {
        public override object Invoke(object[] args) => SqlDate.Parse(args[0])?.Day ?? (object)DBNull.Value;
    }
}
