// Stand-in for Aspose.Words (a paid-licence library), handing on to NPOI XWPF.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NPOI.XWPF.UserModel;

namespace Aspose.Words.MailMerging
{
    /// <summary>
    /// Mail merge over the MERGEFIELD fields of a document (Word's complex fields: fldChar
    /// begin / instrText / separate / result / end). A region is the table rows from the row with
    /// the field TableStart:&lt;name&gt; to the row with TableEnd:&lt;name&gt;.
    /// </summary>
    public class MailMerge
    {
        private readonly Document document;

        internal MailMerge(Document document)
        {
            this.document = document;
        }

        /// <summary>
        /// Replaces every field named in fieldNames (case-insensitive) with the value at the same
        /// index; other fields stay as they are.
        /// </summary>
        public void Execute(string[] fieldNames, object[] values)
        {
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < fieldNames.Length; i++)
                map[fieldNames[i]] = i < values.Length ? values[i]?.ToString() ?? "" : "";
            foreach (var paragraph in FieldMerger.Paragraphs(document.Xwpf).ToList())
                FieldMerger.Merge(paragraph, name => map.TryGetValue(name, out var v) ? v : null);
        }

        /// <summary>
        /// Repeats the region named after the table (TableName) once per data row, merging the
        /// fields named after its columns, and removes the region's own rows, so an empty table
        /// leaves no rows. Regions must lie in table rows.
        /// </summary>
        public void ExecuteWithRegions(DataTable dataTable)
        {
            string start = "TableStart:" + dataTable.TableName, end = "TableEnd:" + dataTable.TableName;
            foreach (var table in FieldMerger.Tables(document.Xwpf.BodyElements).ToList())
            {
                int s = -1, e = -1;
                for (int i = 0; i < table.Rows.Count && e < 0; i++)
                {
                    var names = FieldMerger.FieldNames(table.Rows[i]);
                    if (s < 0 && names.Contains(start, StringComparer.OrdinalIgnoreCase)) s = i;
                    if (s >= 0 && names.Contains(end, StringComparer.OrdinalIgnoreCase)) e = i;
                }
                if (e < 0) continue;

                var templateRows = table.Rows.Skip(s).Take(e - s + 1).ToList();
                int inserted = 0;
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    Func<string, string> value = name =>
                        name.Equals(start, StringComparison.OrdinalIgnoreCase) || name.Equals(end, StringComparison.OrdinalIgnoreCase) ? ""
                        : dataTable.Columns.Contains(name) ? (dataRow[name] == DBNull.Value ? "" : dataRow[name].ToString())
                        : null;
                    foreach (var template in templateRows)
                    {
                        var row = FieldMerger.InsertCopy(table, template, s + inserted++);
                        foreach (var cell in row.GetTableCells())
                            foreach (var paragraph in FieldMerger.Paragraphs(cell.BodyElements).ToList())
                                FieldMerger.Merge(paragraph, value);
                    }
                }
                foreach (var template in templateRows)
                    table.RemoveRow(s + inserted);
            }
        }
    }
}
