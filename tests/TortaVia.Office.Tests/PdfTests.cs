/*
 * Runs a PDF Export subclass that fills DataValue with a titled one-row table and, after the base
 * writer, adds a second page of Chinese text. The file is reopened with PdfPig to check the page
 * count, the text of both pages, and an OutputIntents entry in the document catalog.
 */
using System.IO;
using System.Linq;
using TortaVia.Office.PDF;
using UglyToad.PdfPig;
using Xunit;

namespace TortaVia.Office.Tests
{
    public class CourseExport : Export
    {
        protected override bool PrepareData()
        {
            DataValue.TableName = "课程清单";
            DataValue.Columns.Add("Course");
            DataValue.Columns.Add("Hours");
            DataValue.Rows.Add("安全培训", "8");
            return true;
        }

        protected override bool WriteData()
        {
            // The base writes DataValue, title included, onto the first page; CreatNewPage then
            // starts the second page the test expects.
            base.WriteData();
            Helper.CreatNewPage();
            Helper.WriteString("第二页的中文内容", Align.LEFT, 12);
            return true;
        }
    }

    public class PdfTests
    {
        [Fact]
        public void ExportsTitledTableAndChinesePage()
        {
            var path = Path.Combine(Path.GetTempPath(), "office-export.pdf");
            var export = new CourseExport { SaveFilePath = path };
            // The message joins each error's exception text so that a failed export shows why.
            Assert.True(export.BeginWorkSynchronization(), string.Join("; ", export.Errors.Select(e => e.Exception?.ToString())));

            using (var pdf = PdfDocument.Open(path))
            {
                var pages = pdf.GetPages().Select(p => p.Text).ToList();
                Assert.Equal(2, pages.Count);
                Assert.Contains("课程清单", pages[0]);
                Assert.Contains("Hours", pages[0]);
                Assert.Contains("安全培训", pages[0]);
                // Equal rather than Contains: the second page must hold only this string.
                Assert.Equal("第二页的中文内容", pages[1]);
                Assert.True(pdf.Structure.Catalog.CatalogDictionary.ContainsKey(UglyToad.PdfPig.Tokens.NameToken.Create("OutputIntents")));
            }
            // Reached only when every assert passed.
            File.Delete(path);
        }
    }
}
