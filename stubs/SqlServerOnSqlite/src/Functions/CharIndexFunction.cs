// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): T-SQL charindex(find, text[, start]),
// 1-based, 0 when not found, case-insensitive as under SQL Server's default collation.
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace TortaVia.Stubs.SqlServerOnSqlite.Functions
{
    [SqliteFunction(Name = "charindex", Arguments = -1, FuncType = FunctionType.Scalar)]
    internal sealed class CharIndexFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args.Length < 2 || args[0] is DBNull || args[1] is DBNull || args[0] == null || args[1] == null) return DBNull.Value;
            string find = Convert.ToString(args[0], CultureInfo.InvariantCulture);
            string text = Convert.ToString(args[1], CultureInfo.InvariantCulture);
            int start = args.Length > 2 && !(args[2] is DBNull) ? Math.Max(Convert.ToInt32(args[2], CultureInfo.InvariantCulture), 1) : 1;
            if (start > text.Length) return 0L;
            return (long)(text.IndexOf(find, start - 1, StringComparison.OrdinalIgnoreCase) + 1);
        }
    }
}
