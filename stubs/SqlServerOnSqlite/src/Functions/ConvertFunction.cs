// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): T-SQL convert(type, value[, style]);
// the translator passes the type as text, e.g. convert('varchar(6)', x).
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace TortaVia.Stubs.SqlServerOnSqlite.Functions
{
    [SqliteFunction(Name = "convert", Arguments = -1, FuncType = FunctionType.Scalar)]
    internal sealed class ConvertFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            string type = Convert.ToString(args[0], CultureInfo.InvariantCulture).ToLowerInvariant();
            object value = args.Length > 1 ? args[1] : null;
            if (value == null || value is DBNull) return DBNull.Value;
            int style = args.Length > 2 && !(args[2] is DBNull) ? Convert.ToInt32(args[2], CultureInfo.InvariantCulture) : -1;
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (type.Contains("char") || type.Contains("text"))
            {
                if (style >= 0 && (value is string) && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d))
                    text = d.ToString(StyleFormat(style), CultureInfo.InvariantCulture);
                int open = type.IndexOf('(');
                // A type without a length, as convert('varchar', x), is not cut here, while SQL
                // Server cuts such a conversion to 30 characters.
                if (open > 0 && int.TryParse(type.Substring(open + 1).TrimEnd(')'), out int length) && text.Length > length) text = text.Substring(0, length);
                return text;
            }
            if (type.StartsWith("date") || type.Contains("time"))
            {
                DateTime d = SqlDate.Parse(value).Value;
                return type == "date" ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : SqlDate.ToText(d);
            }
            // For bit this gives the truncated number, e.g. 2 stays 2, where SQL Server turns any
            // nonzero value into 1.
            if (type.Contains("int") || type == "bit") return (long)Math.Truncate(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            if (type.StartsWith("decimal") || type.StartsWith("numeric") || type == "float" || type == "real" || type == "money") return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (type == "uniqueidentifier") return Guid.Parse(text).ToString("D");
            return value;
        }

        private static string StyleFormat(int style)
        {
            switch (style % 100)
            {
                case 23: return "yyyy-MM-dd";
                case 20: return "yyyy-MM-dd HH:mm:ss";
                case 21: return "yyyy-MM-dd HH:mm:ss.fff";
                case 12: return style >= 100 ? "yyyyMMdd" : "yyMMdd";
                case 11: return style >= 100 ? "yyyy/MM/dd" : "yy/MM/dd";
                case 8: return "HH:mm:ss";
                case 1: return style >= 100 ? "MM/dd/yyyy" : "MM/dd/yy";
                default: return "yyyy-MM-dd HH:mm:ss.fff";
            }
        }
    }
}
