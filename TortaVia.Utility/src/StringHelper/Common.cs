/*
 * Splits on one character and can trim items and drop empty ones. Trimming comes first, so
 * whitespace-only items count as empty only when trim is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.Utility.StringHelper
{
    /// <summary>
    /// 字符串常用操作
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// 按分隔符拆分字符串；null 或空串得到空列表
        /// </summary>
        /// <param name="value">要拆分的字符串</param>
        /// <param name="separator">分隔符</param>
        /// <param name="trim">是否去掉每项两端的空白</param>
        /// <param name="removeEmpty">是否去掉空项</param>
        public static List<string> SplitString(string value, char separator, bool trim, bool removeEmpty)
        {
            if (string.IsNullOrEmpty(value)) return new List<string>();
            IEnumerable<string> items = value.Split(separator);
            if (trim) items = items.Select(s => s.Trim());
            // For example, " a, ,b" split on ',' gives ["a","b"] with both flags, but [" a","
            // ","b"] with removeEmpty alone.
            if (removeEmpty) items = items.Where(s => s.Length != 0);
            return items.ToList();
        }
    }
}
