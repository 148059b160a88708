/*
 * Exercises the Excel layer in both directions. Export and Import subclasses fill or receive a
 * DataTable and run through BeginWorkSynchronization. The helper from Util.CreatDefaultHelper is
 * checked on formulas, links, pictures and saving. Files are built or read back with NPOI
 * directly, so results are compared with the library's own view of the file. CellName.Parse and
 * Util.CellIndexToName are checked as inverses over zero-based indexes.
 */
using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TortaVia.Office.Excel;
using Xunit;

namespace TortaVia.Office.Tests
{
    public class PeopleExport : Export
    {
        protected override bool PrepareData()
        {
            TableValue.TableName = "People";
            TableValue.Columns.Add("Name");
            TableValue.Columns.Add("Age", typeof(int));
            TableValue.Rows.Add("张三", 30);
            return true;
        }
    }

    public class PeopleImport : Import
    {
        /// <summary>
        /// Public and settable so a test can require columns the workbook lacks; GetColomns hands
        /// this list to the import.
        /// </summary>
        public string[] Required = { "Name", "Age" };
        public DataTable Saved;
        protected override string[] GetColomns() => Required;
        /// <summary>
        /// Keeps DataInExcel so the test can read the imported rows; it stays null when this method
        /// is not reached.
        /// </summary>
        protected override bool SavaData() { Saved = DataInExcel; return true; }
    }

    public class ExcelTests
    {
        [Theory]
        [InlineData(".xls")]
        [InlineData(".xlsx")]
        public void ExportsTableToWorkbook(string extension)
        {
            // The extension alone selects the format. The fixed name means each run overwrites the
            // previous file.
            var path = Path.Combine(Path.GetTempPath(), "office-export" + extension);
            Assert.True(new PeopleExport { SaveFilePath = path }.BeginWorkSynchronization());

            using (var stream = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
                Assert.Equal("People", sheet.SheetName);
                Assert.Equal("Age", sheet.GetRow(0).GetCell(1).StringCellValue);
                Assert.Equal("张三", sheet.GetRow(1).GetCell(0).StringCellValue);
                // Age was added as an int column holding 30, yet the cell is read back as the
                // string "30".
                Assert.Equal("30", sheet.GetRow(1).GetCell(1).StringCellValue);
            }
        }

        /// <summary>
        /// Writes an .xlsx with the given titles in row 0 and one data row ("李四", 41); a null title
        /// leaves that cell absent. string.Join writes null as empty, so "Name","Age",null,"Note"
        /// gives office-import-Name-Age--Note.xlsx, one file per header set.
        /// </summary>
        private static string MakeWorkbook(params string[] header)
        {
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet("Data");
            var titles = sheet.CreateRow(0);
            for (int i = 0; i < header.Length; i++)
                if (header[i] != null)
                    titles.CreateCell(i).SetCellValue(header[i]);
            var row = sheet.CreateRow(1);
            row.CreateCell(0).SetCellValue("李四");
            row.CreateCell(1).SetCellValue(41);
            var path = Path.Combine(Path.GetTempPath(), "office-import-" + string.Join("-", header) + ".xlsx");
            using (var stream = File.Create(path))
                book.Write(stream);
            return path;
        }

        [Theory]
        [InlineData("Name", "Age")]
        [InlineData("Name", "Age", null, "Note")]
        public void ImportsWorkbookIntoTable(params string[] header)
        {
            var import = new PeopleImport { OpenFilePath = MakeWorkbook(header) };
            Assert.True(import.BeginWorkSynchronization());
            Assert.Equal("李四", import.Saved.Rows[0]["Name"]);
            // 41 was written as a number but comes back as the string "41".
            Assert.Equal("41", import.Saved.Rows[0]["Age"]);
        }

        [Fact]
        public void ImportReportsEveryMissingColumn()
        {
            // The header has Name and Years while Name, Age and Dept are required, so Age and Dept
            // are missing and Years plays no part.
            var import = new PeopleImport { OpenFilePath = MakeWorkbook("Name", "Years"), Required = new[] { "Name", "Age", "Dept" } };
            Assert.False(import.BeginWorkSynchronization());
            Assert.Null(import.Saved);
            // One error per missing column, in Required order; Saved staying null shows SavaData
            // never ran.
            Assert.Equal(new[] { "导入的Excel缺少列：Age", "导入的Excel缺少列：Dept" }, import.Errors.ConvertAll(e => e.ShowMessage));
        }

        [Fact]
        public void ReadsFormulaCellEveryTime()
        {
            var book = new XSSFWorkbook();
            var row = book.CreateSheet("Data").CreateRow(0);
            row.CreateCell(0).SetCellValue(2);
            row.CreateCell(1).SetCellValue(3);
            row.CreateCell(2).SetCellFormula("A1*B1");
            var path = Path.Combine(Path.GetTempPath(), "office-formula.xlsx");
            using (var stream = File.Create(path))
                book.Write(stream);

            // A fresh helper on the same file, twenty times over, must evaluate C1 as 2 × 3 = 6
            // each time.
            for (int i = 0; i < 20; i++)
                Assert.Equal(6, Util.CreatDefaultHelper(ExcelType.USER, path).GetNumberData("C1"));

            var helper = Util.CreatDefaultHelper(ExcelType.USER, path);
            Assert.Equal(6, helper.GetNumberData("C1"));
            // The sheet data gives the formula's computed value as text, not the formula.
            Assert.Equal("6", helper.GetSheetData(false, true).Rows[0][2]);
            // Saving over the same file must keep the formula text rather than replace it with the
            // value 6.
            helper.SaveExcel(path);
            using (var stream = File.OpenRead(path))
                Assert.Equal("A1*B1", WorkbookFactory.Create(stream).GetSheetAt(0).GetRow(0).GetCell(2).CellFormula);
        }

        [Theory]
        [InlineData(ExcelType.XLS)]
        [InlineData(ExcelType.XLSX)]
        public void WritesLinksThatReadBack(ExcelType type)
        {
            // The file name follows the enum name, e.g. XLSX gives office-links.xlsx.
            var path = Path.Combine(Path.GetTempPath(), "office-links." + type.ToString().ToLower());
            // With a null path the helper builds a new workbook of the given type.
            var helper = Util.CreatDefaultHelper(type, null);
            helper.WriteData("A1", "site");
            helper.SetUrlLink("A1", "http://example.com/");
            // Nothing is written to A2; the read-back expects the link alone to create that cell.
            helper.SetFileLink("A2", "report.pdf");
            helper.SaveExcel(path);

            using (var stream = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
                Assert.Equal("site", sheet.GetRow(0).GetCell(0).StringCellValue);
                Assert.Equal("http://example.com/", sheet.GetRow(0).GetCell(0).Hyperlink.Address);
                Assert.Equal(HyperlinkType.File, sheet.GetRow(1).GetCell(0).Hyperlink.Type);
                Assert.Equal("report.pdf", sheet.GetRow(1).GetCell(0).Hyperlink.Address);
            }
        }

        [Theory]
        [InlineData(".xls")]
        [InlineData(".xlsx")]
        public void ReportsPictureWhereItIsAnchored(string extension)
        {
            // HSSF writes .xls and XSSF writes .xlsx, so ExcelType.USER below must read either.
            var book = extension == ".xls" ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
            var sheet = book.CreateSheet("Data");
            // A 1x1 pixel image stretched over B3:F9.
            var png = System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
            var anchor = book.GetCreationHelper().CreateClientAnchor();
            // Zero-based: column 1 is B, row 2 is sheet row 3, column 5 is F, and row 8 is sheet
            // row 9.
            anchor.Col1 = 1; anchor.Row1 = 2; anchor.Col2 = 5; anchor.Row2 = 8;
            sheet.CreateDrawingPatriarch().CreatePicture(anchor, book.AddPicture(png, PictureType.PNG));
            var path = Path.Combine(Path.GetTempPath(), "office-picture" + extension);
            using (var stream = File.Create(path))
                book.Write(stream);

            var picture = Assert.Single(Util.CreatDefaultHelper(ExcelType.USER, path).GetPictures());
            // The picture's bounds are the anchor's indexes as set: rows 2–8, columns 1–5.
            Assert.Equal(new[] { 2, 8, 1, 5 }, new[] { picture.MinRow, picture.MaxRow, picture.MinCol, picture.MaxCol });
            Assert.Equal(png, picture.PictureData);
        }

        /// <summary>
        /// Letters give a zero-based column in base 26 (Z is 25, AA is 26, AB is 27), digits a
        /// one-based row (9 gives index 8); CellIndexToName must rebuild the same name.
        /// </summary>
        [Theory]
        [InlineData("A1", 0, 0)]
        [InlineData("Z9", 8, 25)]
        [InlineData("AA10", 9, 26)]
        [InlineData("AB12", 11, 27)]
        public void CellNameGivesZeroBasedIndexes(string name, int row, int col)
        {
            var cell = CellName.Parse(name);
            Assert.True(cell.IsCellName);
            Assert.Equal(row, cell.RowIndex);
            Assert.Equal(col, cell.ColIndex);
            Assert.Equal(name, Util.CellIndexToName(row, col));
        }

        /// <summary>
        /// Rejected in turn: lower-case letters, row 0, trailing characters, and no column letters.
        /// </summary>
        [Theory]
        [InlineData("b7")]
        [InlineData("B0")]
        [InlineData("B7x")]
        [InlineData("17")]
        public void CellNameRejectsMalformedNames(string name)
        {
            Assert.False(CellName.Parse(name).IsCellName);
        }
    }
}
