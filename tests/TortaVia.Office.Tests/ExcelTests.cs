using System.Data;
using System.IO;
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
        public string[] Required = { "Name", "Age" };
        public DataTable Saved;
        protected override string[] GetColomns() => Required;
        protected override bool SavaData() { Saved = DataInExcel; return true; }
    }

    public class ExcelTests
    {
        [Theory]
        [InlineData(".xls")]
        [InlineData(".xlsx")]
        public void ExportsTableToWorkbook(string extension)
        {
            var path = Path.Combine(Path.GetTempPath(), "office-export" + extension);
            Assert.True(new PeopleExport { SaveFilePath = path }.BeginWorkSynchronization());

            using (var stream = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
                Assert.Equal("People", sheet.SheetName);
                Assert.Equal("Age", sheet.GetRow(0).GetCell(1).StringCellValue);
                Assert.Equal("张三", sheet.GetRow(1).GetCell(0).StringCellValue);
                Assert.Equal("30", sheet.GetRow(1).GetCell(1).StringCellValue);
            }
        }

        private static string MakeWorkbook(params string[] header)
        {
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet("Data");
            var titles = sheet.CreateRow(0);
            for (int i = 0; i < header.Length; i++)
                titles.CreateCell(i).SetCellValue(header[i]);
            var row = sheet.CreateRow(1);
            row.CreateCell(0).SetCellValue("李四");
            row.CreateCell(1).SetCellValue(41);
            var path = Path.Combine(Path.GetTempPath(), "office-import-" + string.Join("-", header) + ".xlsx");
            using (var stream = File.Create(path))
                book.Write(stream);
            return path;
        }

        [Fact]
        public void ImportsWorkbookIntoTable()
        {
            var import = new PeopleImport { OpenFilePath = MakeWorkbook("Name", "Age") };
            Assert.True(import.BeginWorkSynchronization());
            Assert.Equal("李四", import.Saved.Rows[0]["Name"]);
            Assert.Equal("41", import.Saved.Rows[0]["Age"]);
        }

        [Fact]
        public void ImportReportsEveryMissingColumn()
        {
            var import = new PeopleImport { OpenFilePath = MakeWorkbook("Name", "Years"), Required = new[] { "Name", "Age", "Dept" } };
            Assert.False(import.BeginWorkSynchronization());
            Assert.Null(import.Saved);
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

            for (int i = 0; i < 20; i++)
                Assert.Equal(6, Util.CreatDefaultHelper(ExcelType.USER, path).GetNumberData("C1"));
        }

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
