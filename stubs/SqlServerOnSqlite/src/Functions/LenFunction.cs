// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): T-SQL len(), which ignores trailing blanks.
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace TortaVia.Stubs.SqlServerOnSqlite.Functions
{
    [SqliteFunction(Name = "len", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal sealed class LenFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull) return DBNull.Value;
            return (long)Convert.ToString(args[0], CultureInfo.InvariantCulture).TrimEnd(' ').Length;
        }
    }
}
