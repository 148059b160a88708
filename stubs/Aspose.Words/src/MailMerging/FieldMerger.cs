// Stand-in for Aspose.Words (a paid-licence library), handing on to NPOI XWPF.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using NPOI.OpenXmlFormats.Wordprocessing;
using NPOI.XWPF.UserModel;

namespace Aspose.Words.MailMerging
{
    /// <summary>
    /// Finds MERGEFIELD fields in XWPF paragraphs and replaces them with text; copies table rows.
    /// </summary>
    internal static class FieldMerger
    {
        private static readonly Regex MergeFieldName = new Regex(@"^\s*MERGEFIELD\s+(?:""([^""]*)""|(\S+))", RegexOptions.IgnoreCase);

        /// <summary>一个域：开始、分隔（没有时为 -1）、结束所在的 run 序号及域代码</summary>
        private class Span
        {
            public int Begin, Separate = -1, End;
            public string Instr = "";
            public string Name
            {
                get
                {
                    var m = MergeFieldName.Match(Instr);
                    return m.Success ? (m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value) : null;
                }
            }
        }

        /// <summary>正文（含表格各单元格）、页眉、页脚中的全部段落</summary>
        public static IEnumerable<XWPFParagraph> Paragraphs(XWPFDocument doc)
        {
            // Only body paragraphs (with table cells), headers and footers are visited. Fields in
            // text boxes, footnotes or comments stay unmerged, whereas Aspose.Words merges fields
            // throughout the document.
            return Paragraphs(doc.BodyElements)
                .Concat(doc.HeaderList.SelectMany(h => Paragraphs(h.BodyElements)))
                .Concat(doc.FooterList.SelectMany(f => Paragraphs(f.BodyElements)));
        }

        public static IEnumerable<XWPFParagraph> Paragraphs(IEnumerable<IBodyElement> elements)
        {
            foreach (var element in elements)
            {
                if (element is XWPFParagraph paragraph) yield return paragraph;
                else if (element is XWPFTable table)
                    foreach (var row in table.Rows)
                        foreach (var cell in row.GetTableCells())
                            foreach (var p in Paragraphs(cell.BodyElements)) yield return p;
            }
        }

        public static IEnumerable<XWPFTable> Tables(IEnumerable<IBodyElement> elements)
        {
            foreach (var table in elements.OfType<XWPFTable>())
            {
                yield return table;
                foreach (var inner in table.Rows.SelectMany(r => r.GetTableCells()).SelectMany(c => Tables(c.BodyElements)))
                    yield return inner;
            }
        }

        public static List<string> FieldNames(XWPFTableRow row)
        {
            return row.GetTableCells().SelectMany(c => Paragraphs(c.BodyElements)).SelectMany(Scan).Select(s => s.Name).Where(n => n != null).ToList();
        }

        /// <summary>
        /// Replaces each merge field whose value is not null with a run of that text, in the
        /// formatting of the field's displayed result; line breaks become breaks.
        /// </summary>
        public static void Merge(XWPFParagraph paragraph, System.Func<string, string> valueOf)
        {
            var spans = Scan(paragraph);
            for (int n = spans.Count - 1; n >= 0; n--)
            {
                var span = spans[n];
                string name = span.Name;
                string value = name == null ? null : valueOf(name);
                if (value == null) continue;

                var runs = paragraph.Runs;
                CT_RPr rPr = span.Separate >= 0 && span.Separate + 1 < span.End ? runs[span.Separate + 1].GetCTR().rPr : runs[span.Begin].GetCTR().rPr;
                for (int i = span.End; i > span.Begin; i--) paragraph.RemoveRun(i);
                XWPFRun run = paragraph.Runs[span.Begin];
                CT_R ct = run.GetCTR();
                ct.Items.Clear();
                ct.ItemsElementName.Clear();
                ct.rPr = rPr;
                string[] lines = value.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
                for (int k = 0; k < lines.Length; k++)
                {
                    if (k > 0) run.AddBreak();
                    run.SetText(lines[k], k);
                }
            }
        }

        /// <summary>
        /// Only complex fields whose begin and end lie in the same paragraph are found. Simple
        /// fields (w:fldSimple) and fields spanning paragraphs are skipped, whereas Aspose.Words
        /// merges both.
        /// </summary>
        private static List<Span> Scan(XWPFParagraph paragraph)
        {
            var spans = new List<Span>();
            Span current = null;
            int depth = 0;
            var runs = paragraph.Runs;
            for (int i = 0; i < runs.Count; i++)
            {
                CT_R r = runs[i].GetCTR();
                for (int k = 0; k < r.Items.Count; k++)
                {
                    if (r.Items[k] is CT_FldChar fldChar)
                    {
                        if (fldChar.fldCharType == ST_FldCharType.begin && ++depth == 1) current = new Span { Begin = i };
                        else if (fldChar.fldCharType == ST_FldCharType.separate && depth == 1 && current != null) current.Separate = i;
                        else if (fldChar.fldCharType == ST_FldCharType.end && depth > 0 && --depth == 0 && current != null)
                        {
                            current.End = i;
                            spans.Add(current);
                            current = null;
                        }
                    }
                    else if (depth == 1 && current != null && current.Separate < 0 && r.Items[k] is CT_Text text && r.ItemsElementName[k] == RunItemsChoiceType.instrText)
                    {
                        current.Instr += text.Value;
                    }
                }
            }
            return spans;
        }

        /// <summary>
        /// Inserts a copy of the template row at index: row, cell and paragraph structure are new,
        /// properties and run contents are shared with the template (never changed in place).
        /// </summary>
        public static XWPFTableRow InsertCopy(XWPFTable table, XWPFTableRow template, int index)
        {
            CT_Row src = template.GetCTRow();
            var copy = new CT_Row { trPr = src.trPr, tblPrEx = src.tblPrEx, Table = src.Table };
            Fill(copy.Items, copy.ItemsElementName, src.Items, src.ItemsElementName);
            CT_Tbl tbl = src.Table;
            tbl.InsertNewTr(index);
            tbl.SetTrArray(index, copy);
            var row = new XWPFTableRow(copy, table);
            table.Rows.Insert(index, row);
            return row;
        }

        private static CT_Tc Copy(CT_Tc src)
        {
            var copy = new CT_Tc { tcPr = src.tcPr };
            Fill(copy.Items, copy.ItemsElementName, src.Items, src.ItemsElementName);
            return copy;
        }

        private static CT_P Copy(CT_P src)
        {
            var copy = new CT_P { pPr = src.pPr };
            Fill(copy.Items, copy.ItemsElementName, src.Items, src.ItemsElementName);
            return copy;
        }

        private static CT_R Copy(CT_R src)
        {
            var copy = new CT_R { rPr = src.rPr };
            Fill(copy.Items, copy.ItemsElementName, src.Items, src.ItemsElementName);
            return copy;
        }

        /// <summary>
        /// Fills the (setter-less in effect) item lists of a new element: cells, paragraphs and runs
        /// are copied, anything else is shared.
        /// </summary>
        private static void Fill<TName>(ArrayList items, List<TName> names, ArrayList srcItems, List<TName> srcNames)
        {
            foreach (var item in srcItems)
                items.Add(item is CT_Tc tc ? Copy(tc) : item is CT_P p ? Copy(p) : item is CT_R r ? Copy(r) : item);
            names.AddRange(srcNames);
        }
    }
}
