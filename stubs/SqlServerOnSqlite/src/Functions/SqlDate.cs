// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): date text as the stand-in stores it.
using System;
using System.Globalization;

namespace TortaVia.Stubs.SqlServerOnSqlite.Functions
{
    /// <summary>
    /// Writes and reads dates as millisecond text and maps each date part name to one name; unlike
    /// SQL Server, dayofyear is treated as day, and weekday or microsecond throws.
    /// </summary>
    internal static class SqlDate
    {
        public const string Format = "yyyy-MM-dd HH:mm:ss.fff";

        public static string ToText(DateTime value) => value.ToString(Format, CultureInfo.InvariantCulture);

        public static DateTime? Parse(object value)
        {
            if (value == null || value is DBNull) return null;
            if (value is DateTime d) return d;
            return DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        /// <summary>SQL Server date part names and abbreviations.</summary>
        public static string Part(object part)
        {
            switch (Convert.ToString(part, CultureInfo.InvariantCulture).Trim('\'').ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return "year";
                case "quarter": case "qq": case "q": return "quarter";
                case "month": case "mm": case "m": return "month";
                case "dayofyear": case "dy": case "y": case "day": case "dd": case "d": return "day";
                case "week": case "wk": case "ww": return "week";
                case "hour": case "hh": return "hour";
                case "minute": case "mi": case "n": return "minute";
                case "second": case "ss": case "s": return "second";
                case "millisecond": case "ms": return "millisecond";
                default: throw new TSqlException("Unknown date part " + part);
            }
        }
    }
}
