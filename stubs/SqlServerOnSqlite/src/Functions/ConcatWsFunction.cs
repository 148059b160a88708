// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): T-SQL concat_ws(separator, value, ...),
// which joins the values that are not null.
using System;
using System.Globalization;
using System.Linq;
using Mono.Data.Sqlite;

namespace TortaVia.Stubs.SqlServerOnSqlite.Functions
{
    [SqliteFunction(Name = "concat_ws", Arguments = -1, FuncType = FunctionType.Scalar)]
    internal sealed class ConcatWsFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            string separator = args.Length == 0 || args[0] is DBNull ? string.Empty : Convert.ToString(args[0], CultureInfo.InvariantCulture);
            return string.Join(separator, args.Skip(1).Where(a => a != null && !(a is DBNull)).Select(a => Convert.ToString(a, CultureInfo.InvariantCulture)));
        }
    }
}
