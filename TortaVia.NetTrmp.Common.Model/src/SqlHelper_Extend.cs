/*
 * Rewrites T-SQL SELECT text for sorting and OFFSET/FETCH paging, and adds small helpers to
 * SqlHelper. Every rewrite first passes the text through SplitOrderBy, which cuts off a trailing
 * top-level ORDER BY. SQL Server rejects that clause inside the derived tables T_Count and T_Page
 * unless TOP or OFFSET is present. Only PageInfo is changed as a side effect: its RecordCount is
 * set by the count query.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.Utility.DataBase;

namespace TortaVia.NetTrmp.Common.Model
{
    /// <summary>
    /// SqlHelper 的分页、排序与批量执行扩展（T-SQL，SQL Server 2012 起的 OFFSET/FETCH 分页）
    /// </summary>
    public static class SqlHelper_Extend
    {
        /// <summary>
        /// pageInfo 为 null 时原样返回；IsPage 时先统计总数（写入 RecordCount）再返回分页语句；否则只追加排序。
        /// </summary>
        public static string DoPageInfo(this SqlHelper helper, string sql, SqlParameter[] parameters, PageInfo pageInfo)
        {
            if (pageInfo == null) return sql;
            if (!pageInfo.IsPage) return AppendSortString(sql, pageInfo);
            // The count runs on the original, unpaged text, so RecordCount is the total of all
            // matching rows and not the size of one page.
            GetCountInfo(helper, sql, pageInfo, parameters);
            return PreparePageCommand(sql, pageInfo);
        }

        public static string DoPageInfo(this SqlHelper helper, StringBuilder sql, SqlParameter[] parameters, PageInfo pageInfo)
        {
            return DoPageInfo(helper, sql.ToString(), parameters, pageInfo);
        }

        /// <summary>
        /// 统计查询的总行数，写入 pageInfo.RecordCount
        /// </summary>
        public static void GetCountInfo(this SqlHelper helper, string sql, PageInfo pageInfo, SqlParameter[] parameters = null)
        {
            // For example, 'select a from t order by a' becomes 'select count(1) from (select a
            // from t \r\n) as T_Count'.
            string countSql = "select count(1) from (" + SplitOrderBy(sql, out _) + "\r\n) as T_Count";
            object count = helper.ExecuteScalar(countSql, parameters);
            // A null or DBNull scalar becomes 0; any other value is converted with
            // Convert.ToInt32.
            pageInfo.RecordCount = count == null || count == DBNull.Value ? 0 : Convert.ToInt32(count);
        }

        /// <summary>
        /// 取第 CurrentPageIndex 页（从 0 起）、每页 PageSize 行的语句，按 SortField1/SortType1 排序；
        /// 未指定排序字段时沿用原语句末尾的 order by。
        /// </summary>
        public static string PreparePageCommand(string sql, PageInfo pageInfo)
        {
            string inner = SplitOrderBy(sql, out string orderBy);
            string sort = SortString(pageInfo, true);
            // With no SortField1, the query's own ORDER BY is reused, with each item cut to its
            // last name part, because only the inner column names are visible outside T_Page. For
            // example, 't.Name desc, [x].[Age]' becomes 'Name desc, [Age]'.
            if (sort == null && orderBy != null)
                sort = string.Join(", ", SplitTopLevel(orderBy).Select(UnqualifyOrderItem));
            // A PageSize below 1 counts as 1 and a negative index counts as 0, so the clause stays
            // legal. For example, index 2 with size 20 gives 'offset 40 rows fetch next 20 rows
            // only'.
            int size = Math.Max(pageInfo.PageSize, 1);
            int start = Math.Max(pageInfo.CurrentPageIndex, 0) * size;
            // OFFSET needs an ORDER BY, so when no sort can be found, ordering by the constant
            // '(select 0)' meets the syntax without choosing a column.
            return "select * from (" + inner + "\r\n) as T_Page order by " + (sort ?? "(select 0)")
                + string.Format(CultureInfo.InvariantCulture, " offset {0} rows fetch next {1} rows only", start, size);
        }

        /// <summary>
        /// 不分页时按 SortField1/SortType1 排序（替换语句末尾已有的 order by）；未指定排序字段时原样返回
        /// </summary>
        public static string AppendSortString(string sql, PageInfo pageInfo)
        {
            string sort = SortString(pageInfo, false);
            if (sort == null) return sql;
            // Any existing trailing ORDER BY is dropped and replaced by the requested one, which
            // keeps every dot-separated part of the field name.
            return SplitOrderBy(sql, out _) + " order by " + sort;
        }

        public static bool Exists(this SqlHelper helper, string sql, SqlParameter[] parameters)
        {
            return helper.Exists(sql, parameters);
        }

        public static bool ExeMulitSqlWithTrans(this SqlHelper helper, IEnumerable<string> sqls, IEnumerable<IEnumerable<SqlParameter>> parameters, bool sameSql = false, DbTransaction transaction = null)
        {
            return helper.ExeMulitSqlWithTrans(sqls, parameters, sameSql, transaction);
        }

        /// <summary>
        /// 生成 in (...) 中的值列表：'a','b'；数值不加引号；空列表为 null（不匹配任何行）
        /// </summary>
        public static string GetSqlInValues<T>(this SqlHelper helper, IEnumerable<T> values)
        {
            // Null items are dropped, and a null sequence is treated as empty.
            var items = (values ?? Enumerable.Empty<T>()).Where(v => v != null).Select(v =>
            {
                object o = v;
                switch (o)
                {
                    // int, long, short and decimal values are written bare in invariant culture.
                    // Every other type is quoted with its single quotes doubled, so ["O'Hara",
                    // "x"] gives 'O''Hara','x'.
                    case int _:
                    case long _:
                    case short _:
                    case decimal _:
                        return Convert.ToString(o, CultureInfo.InvariantCulture);
                    default:
                        return "'" + Convert.ToString(o, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
                }
            }).ToList();
            // The literal null keeps 'in (...)' syntactically valid when there are no items.
            return items.Count == 0 ? "null" : string.Join(",", items);
        }

        /// <summary>
        /// Returns null when SortField1 is blank or holds any character other than word characters,
        /// dots, brackets and spaces. Each part is passed through SqlHelper.Quote. With unqualify
        /// set, only the last part is kept, for use outside T_Page.
        /// </summary>
        private static string SortString(PageInfo pageInfo, bool unqualify)
        {
            string field = pageInfo?.SortField1?.Trim();
            if (string.IsNullOrEmpty(field) || !Regex.IsMatch(field, @"^[\w\.\[\] ]+$")) return null;
            string[] parts = field.Split('.').Select(p => SqlHelper.Quote(p)).ToArray();
            string column = unqualify ? parts[parts.Length - 1] : string.Join(".", parts);
            // Any SortType other than DESC sorts ascending.
            return column + (pageInfo.SortType1 == SortType.DESC ? " desc" : " asc");
        }

        /// <summary>
        /// An item that is not a plain, optionally qualified name with an optional asc or desc,
        /// such as an expression or a function call, comes back trimmed but otherwise unchanged.
        /// </summary>
        private static string UnqualifyOrderItem(string item)
        {
            Match m = Regex.Match(item.Trim(), @"^(?:(?:\[[^\]]+\]|\w+)\.)*(\[[^\]]+\]|\w+)(\s+(?:asc|desc))?$", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value + m.Groups[2].Value : item.Trim();
        }

        /// <summary>
        /// 拆出语句末尾（括号与引号之外）的 order by 子句
        /// </summary>
        private static string SplitOrderBy(string sql, out string orderBy)
        {
            orderBy = null;
            // depth tracks parenthesis nesting, so an ORDER BY inside a subquery or OVER(...) is
            // ignored. last keeps the final top-level match, so in 'select row_number() over(order
            // by b) r from t order by a' only 'order by a' is cut.
            int depth = 0, last = -1;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                // Quoted strings and bracketed names are skipped whole, so keywords inside them
                // are not seen. If the closing quote or bracket is missing, the scan stops there.
                if (c == '\'') { i = sql.IndexOf('\'', i + 1); if (i < 0) break; }
                else if (c == '[') { i = sql.IndexOf(']', i + 1); if (i < 0) break; }
                else if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (depth == 0 && (c == 'o' || c == 'O') && (i == 0 || !char.IsLetterOrDigit(sql[i - 1]) && sql[i - 1] != '_'))
                {
                    // A candidate must begin a word, so 'border' is not taken for the keyword. The
                    // trailing \s means 'order by' must be followed by whitespace.
                    Match m = Regex.Match(sql.Substring(i), @"^order\s+by\s", RegexOptions.IgnoreCase);
                    if (m.Success) last = i;
                }
            }
            if (last < 0) return sql;
            // Drops the 5 letters of 'order', the whitespace and the 2 letters of 'by'. For
            // example, 'order  by a desc' gives 'a desc'.
            orderBy = sql.Substring(last).Substring(5).TrimStart().Substring(2).Trim();
            return sql.Substring(0, last);
        }

        private static IEnumerable<string> SplitTopLevel(string text)
        {
            // Splits lazily on commas outside parentheses. For example, 'a, isnull(b, 0) desc'
            // yields 'a' and ' isnull(b, 0) desc'; callers trim the items.
            int depth = 0, start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '(') depth++;
                else if (text[i] == ')') depth--;
                else if (text[i] == ',' && depth == 0) { yield return text.Substring(start, i - start); start = i + 1; }
            }
            yield return text.Substring(start);
        }
    }
}
