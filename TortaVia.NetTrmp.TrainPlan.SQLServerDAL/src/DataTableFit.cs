using System;
using System.Data;
using System.Globalization;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    /// <summary>
    /// Gives computed (aggregate) columns of a result the type SQL Server returns for them, e.g.
    /// sum over a decimal column as decimal; a column already of that type is left as it is.
    /// </summary>
    public static class DataTableFit
    {
        public static DataTable Decimal(DataTable dt, params string[] columns)
        {
            foreach (string name in columns)
            {
                DataColumn col = dt.Columns[name];
                if (col == null || col.DataType == typeof(decimal)) continue;
                // A column holding rows cannot change type, so it is replaced by a decimal copy.
                var fitted = new DataColumn(name + "_fit", typeof(decimal));
                dt.Columns.Add(fitted);
                foreach (DataRow row in dt.Rows)
                    row[fitted] = row[col] == DBNull.Value ? (object)DBNull.Value : Convert.ToDecimal(row[col], CultureInfo.InvariantCulture);
                int ordinal = col.Ordinal;
                dt.Columns.Remove(col);
                fitted.ColumnName = name;
                fitted.SetOrdinal(ordinal);
            }
            return dt;
        }
    }
}
