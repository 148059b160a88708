/*
 * Turns query results into model objects: ToList sends each row through ToModel, which creates a
 * fresh T and copies every matching, non-null column into the writable property of the same name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.Common.BLL
{
    /// <summary>
    /// 把查询结果的行按列名填入模型的同名属性（不区分大小写，类型按属性转换）
    /// </summary>
    internal static class ModelMapper
    {
        public static List<T> ToList<T>(DataTable table) where T : new()
        {
            // A null table gives an empty list instead of null, so callers can enumerate the
            // result without checking.
            return table == null ? new List<T>() : table.AsEnumerable().Select(ToModel<T>).ToList();
        }

        public static T ToModel<T>(DataRow row) where T : new()
        {
            var model = new T();
            foreach (var p in typeof(T).GetProperties().Where(p => p.CanWrite))
            {
                if (!row.Table.Columns.Contains(p.Name)) continue;
                object value = row[p.Name];
                // Null and DBNull columns are skipped, so the property keeps whatever value new
                // T() gave it.
                if (value == null || value == DBNull.Value) continue;
                Type type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                // Guid gets its own branch because Convert.ChangeType cannot turn a string into a
                // Guid, so GUID text from a varchar column is parsed instead. Nullable properties
                // convert to their underlying type: a decimal 3 bound for an int? property becomes
                // the int 3.
                if (type == typeof(Guid) && !(value is Guid)) value = Guid.Parse(value.ToString());
                else if (!type.IsInstanceOfType(value)) value = Convert.ChangeType(value, type);
                p.SetValue(model, value);
            }
            return model;
        }
    }
}
