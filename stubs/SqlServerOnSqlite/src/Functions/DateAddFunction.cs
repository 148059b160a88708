// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): T-SQL dateadd(part, number, date).
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace TortaVia.Stubs.SqlServerOnSqlite.Functions
{
    [SqliteFunction(Name = "dateadd", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal sealed class DateAddFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime? d = SqlDate.Parse(args[2]);
            if (d == null || args[1] == null || args[1] is DBNull) return DBNull.Value;
            // A fractional number is rounded to the nearest integer here, e.g. 1.7 adds 2 days,
            // while SQL Server truncates it to 1.
            int n = Convert.ToInt32(args[1], CultureInfo.InvariantCulture);
            DateTime v = d.Value;
            switch (SqlDate.Part(args[0]))
            {
                case "year": v = v.AddYears(n); break;
                case "quarter": v = v.AddMonths(3 * n); break;
                case "month": v = v.AddMonths(n); break;
                case "day": v = v.AddDays(n); break;
                case "week": v = v.AddDays(7 * n); break;
                case "hour": v = v.AddHours(n); break;
                case "minute": v = v.AddMinutes(n); break;
                case "second": v = v.AddSeconds(n); break;
                default: v = v.AddMilliseconds(n); break;
            }
            return SqlDate.ToText(v);
        }
    }
}
