/*
 * Wraps one NPOI workbook together with a current sheet, which every row, cell, style, picture and
 * DataTable operation acts on. A workbook loaded from a file starts on its first sheet, and a new
 * XLS or XLSX workbook starts on a single sheet named "sheet1". CreatSheet, CopySheet and the
 * ChangeSheet overloads replace the current sheet, so calls made after them act on the new one.
 * Cells are located through GetRow and GetCell, which create missing rows and cells only when
 * asked to, so reads never add rows. Typed reads go through ReadFromCell, and DataTable writes go
 * through the single-cell WriteData overloads.
 */
using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NPOI.SS;
using NPOI.HSSF.Record;
using NPOI.HSSF.Record.CF;
using System.Collections;
using TortaVia.Office.Properties;
namespace TortaVia.Office.Excel.NPOI
{
    /// <summary>
    /// NPOI帮助操作类
    /// </summary>
    public sealed class Helper : TortaVia.Office.Excel.IHelper
    {
        /// <summary>
        /// iworkbook is set once by a constructor. isheet is the current sheet and is replaced by
        /// the sheet-switching methods.
        /// </summary>
        private IWorkbook iworkbook;
        private ISheet isheet;
        /// <summary>
        /// 加载xls文件
        /// </summary>
        /// <param name="templatefile"></param>
        public Helper(string templatefile)
        {
            // WorkbookFactory.Create picks the HSSF or XSSF reader from the stream's content, not
            // from the file extension.
            FileInfo fileInfo = new FileInfo(templatefile);
            if (fileInfo.Exists)
            {
                // The read stream is closed once the workbook has been read.
                using (Stream stream = fileInfo.OpenRead())
                    iworkbook = WorkbookFactory.Create(stream);
                if (iworkbook == null)
                    throw new Exception(Office.Properties.ResourceString.ExcelNPOIHelperNotExcelFile);
            }
            else
            {
                throw new FileNotFoundException(Office.Properties.ResourceString.ExcelNPOIHelperFileNotExist, templatefile);
            }
            //默认第一个sheet
            isheet = iworkbook.GetSheetAt(0);
        }

        /// <summary>
        /// Creates an empty workbook in the chosen format. ExcelType.USER falls to the default
        /// branch and is rejected.
        /// </summary>
        public Helper(ExcelType excelType)
        {
            switch (excelType)
            {
                case ExcelType.XLS:
                    iworkbook = new HSSFWorkbook();
                    break;
                case ExcelType.XLSX:
                    iworkbook = new XSSFWorkbook();
                    break;
                default:
                    throw new ArgumentException(Office.Properties.ResourceString.ExcelNPOIHelperExcelTypeError, "excelType");
            }
            //生成sheet1
            isheet = iworkbook.CreateSheet("sheet1");
        }
        /// <summary>
        /// 内部工作簿
        /// </summary>
        public IWorkbook Workbook
        {
            get
            {
                return iworkbook;
            }
        }
        /// <summary>
        /// 获取内部sheet
        /// </summary>
        public ISheet WorkSheet
        {
            get
            {
                return isheet;
            }
        }
        /// <summary>
        /// 获取工作簿的sheet数量
        /// </summary>
        public int SheetNum
        {
            get
            {
                return iworkbook.NumberOfSheets;
            }
        }
        /// <summary>
        /// 改变当前正在操作的sheet
        /// </summary>
        /// <param name="SheetIndex"></param>
        public void ChangeSheet(int SheetIndex)
        {
            isheet = iworkbook.GetSheetAt(SheetIndex);
            if (isheet == null)
                throw new IndexOutOfRangeException(Office.Properties.ResourceString.ExcelNPOIHelperWorkSheetNotExist);
        }
        /// <summary>
        /// 改变当前正在操作的sheet
        /// </summary>
        /// <param name="SheetName"></param>
        public void ChangeSheet(string SheetName)
        {
            isheet = iworkbook.GetSheet(SheetName);
            if (isheet == null)
                throw new NullReferenceException(Office.Properties.ResourceString.ExcelNPOIHelperWorkSheetNotExist);
        }
        /// <summary>
        /// 新建一个sheet
        /// </summary>
        /// <param name="sheetname"></param>
        public void CreatSheet(string sheetname = null)
        {
            // A blank or null name lets NPOI choose a default sheet name. Otherwise surrounding
            // spaces are trimmed. Either way the new sheet becomes current.
            if (string.IsNullOrWhiteSpace(sheetname))
                isheet = iworkbook.CreateSheet();
            else
                isheet = iworkbook.CreateSheet(sheetname.Trim());
        }
        /// <summary>
        /// 修改当前sheet的名称
        /// </summary>
        /// <param name="sheetname"></param>
        public void ChangeSheetName(string sheetname)
        {
            if (string.IsNullOrWhiteSpace(sheetname))
                throw new NullReferenceException(Office.Properties.ResourceString.ExcelNPOIHelperWorkSheetNameCanotBeEmpty);
            // The current sheet's position is looked up from the sheet object, so the rename
            // applies to whichever sheet ChangeSheet, CreatSheet or CopySheet last selected.
            iworkbook.SetSheetName(iworkbook.GetSheetIndex(isheet), sheetname.Trim());
        }
        /// <summary>
        /// 获取sheet的行，如没有是否将其插入
        /// </summary>
        /// <param name="rowindex"></param>
        /// <param name="creat">是否插入行</param>
        /// <returns>返回相应行的引用</returns>
        public IRow GetRow(int rowindex, bool creat)
        {
            // rowindex starts at 0. With creat false a missing row gives null and the sheet is
            // left unchanged, which lets the Get*Data reads return null for empty areas.
            IRow row = isheet.GetRow(rowindex);
            if (row == null && creat)
                row = isheet.CreateRow(rowindex);
            return row;
        }

        /// <summary>
        /// 获取制定列与行的单元格,如果列不存在而且creat为true则创建该列
        /// </summary>
        /// <param name="rowindex"></param>
        /// <param name="colindex"></param>
        /// <param name="creat"></param>
        /// <returns></returns>
        public ICell GetCell(int rowindex, int colindex, bool creat)
        {
            // A missing row is created only when creat is true, so a read of an absent cell
            // returns null before any cell lookup.
            IRow row = GetRow(rowindex, creat);
            if (row == null)
                return null;
            ICell cell = row.GetCell(colindex);
            if (cell == null && creat)
                cell = row.CreateCell(colindex);
            return cell;
        }
        /// <summary>
        /// Util.CellNameToIndex turns the name into the row and column indexes that the index
        /// overload takes.
        /// </summary>
        public ICell GetCell(string cellname, bool creat)
        {
            int rowindex, colindex;
            Util.CellNameToIndex(cellname, out rowindex, out colindex);
            return GetCell(rowindex, colindex, creat);
        }
        /// <summary>
        /// 保存工作簿到指定路径
        /// </summary>
        /// <param name="FileName"></param>
        public void SaveExcel(string FileName)
        {
            // FileMode.Create replaces an existing file at the path, and the using block closes it
            // after the workbook is written.
            using (FileStream stream = new FileStream(FileName, FileMode.Create))
            {
                iworkbook.Write(stream);
            }
        }
        /// <summary>
        /// 读取当前sheet的数据到DataTable,默认第一行为标题行，取得单元格字符串文本
        /// </summary>
        /// <param name="haveTitle"></param>
        /// <returns></returns>
        public DataTable GetSheetData(bool haveTitle = true)
        {
            return GetSheetData(haveTitle, false);
        }
        /// <summary>
        /// 读取当前sheet的数据到DataTable,默认第一行为标题行
        /// </summary>
        /// <param name="haveTitle"></param>
        /// <param name="rawData"></param>
        /// <returns></returns>
        public DataTable GetSheetData(bool haveTitle, bool rawData)
        {
            DataTable dataTable = new DataTable();
            dataTable.TableName = isheet.SheetName;
            IEnumerator rowEnumerator = isheet.GetRowEnumerator();
            // With haveTitle, the first row the enumerator yields becomes the column names and is
            // not added as data.
            if (haveTitle)
            {
                rowEnumerator.MoveNext();
                IRow row = (IRow)rowEnumerator.Current;
                for (int j = 0; j < row.LastCellNum; j++)
                {
                    // A missing header cell gives an empty title, which the DataTable names by
                    // default.
                    String value = Convert.ToString(row.GetCell(j));
                    // Repeated titles get "1" appended until they are unique. For example, three
                    // headers "Name" become "Name", "Name1" and "Name11".
                    while (dataTable.Columns.Contains(value))
                        value += "1";
                    dataTable.Columns.Add(value);
                }
            }
            while (rowEnumerator.MoveNext())
            {
                IRow row = (IRow)rowEnumerator.Current;
                // LastCellNum is one past the last cell index. A data row wider than the header
                // adds unnamed columns, so dataRow[j] below always has a column.
                for (int i = dataTable.Columns.Count; i < row.LastCellNum; i++)
                    dataTable.Columns.Add();
                DataRow dataRow = dataTable.NewRow();
                for (int j = 0; j < row.LastCellNum;j++)
                {
                    ICell cell = row.GetCell(j);
                    // A missing cell is skipped and leaves that field DBNull.
                    if (cell == null)
                        continue;
                    if (rawData)
                        dataRow[j] = ReadFromCell(cell, true);
                    else
                        dataRow[j] = cell.ToString();
                }
                dataTable.Rows.Add(dataRow);
            }
            return dataTable;
        }

        public String GetData(String cellname)
        {
            var cell = GetCell(cellname, false);
            if (cell == null)
                return null;
            else
                return cell.ToString();
        }

        /// <summary>
        /// The three typed getters share one pattern: an absent cell gives null, and so does a cell
        /// whose read value has another type. For example, GetTimeData on a plain numeric or string
        /// cell returns null because the "as" cast fails.
        /// </summary>
        public DateTime? GetTimeData(String cellname)
        {
            var cell = GetCell(cellname, false);
            if (cell == null)
                return null;
            else
                return ReadFromCell(cell, true) as DateTime?;
        }

        public Double? GetNumberData(String cellname)
        {
            var cell = GetCell(cellname, false);
            if (cell == null)
                return null;
            else
                return ReadFromCell(cell, true) as Double?;
        }

        public bool? GetBoolData(String cellname)
        {
            var cell = GetCell(cellname, false);
            if (cell == null)
                return null;
            else
                return ReadFromCell(cell, true) as bool?;
        }

        private Object ReadFromCell(ICell cell, bool isFirst)
        {
            // Numeric cells become DateTime when their format is a date format, otherwise double.
            // String and boolean cells return their value, and every other type returns the cell's
            // text.
            if (cell.CellType == CellType.Numeric)
            {
                if (DateUtil.IsCellDateFormatted(cell))
                {
                    return cell.DateCellValue;
                }
                else
                {
                    return cell.NumericCellValue;
                }
            }
            else if (cell.CellType == CellType.String)
            {
                return cell.StringCellValue;
            }
            else if (cell.CellType == CellType.Formula)
            {
                // isFirst limits evaluation to one level; other results are returned as the
                // cell's text.
                if (isFirst)
                {
                    IFormulaEvaluator evaluator = WorkbookFactory.CreateFormulaEvaluator(Workbook);
                    // EvaluateFormulaCell only refreshes the cached result, so the formula stays
                    // in the workbook.
                    CellType resultType = evaluator.EvaluateFormulaCell(cell);
                    // The date check uses the cell's own format, so a formula giving a number in a
                    // date-formatted cell reads as DateTime.
                    if (resultType == CellType.Numeric)
                        return DateUtil.IsCellDateFormatted(cell) ? (Object)cell.DateCellValue : cell.NumericCellValue;
                    if (resultType == CellType.String)
                        return cell.StringCellValue;
                    if (resultType == CellType.Boolean)
                        return cell.BooleanCellValue;
                }
                // This is reached when isFirst is false or when the evaluated result is not
                // numeric, string or boolean.
                return cell.ToString();
            }
            else if (cell.CellType == CellType.Boolean)
            {
                return cell.BooleanCellValue;
            }
            else
            {
                return cell.ToString();
            }
        }

        public List<PicturesInfo> GetPictures()
        {
            // With no range given, IsInternalOrIntersect compares each picture with its own
            // bounds, so every picture found on the current sheet is returned.
            return isheet.GetAllPictureInfos();
        }
        /// <summary>
        /// 合并合并单元格
        /// </summary>
        /// <param name="startcell">起始单元格</param>
        /// <param name="endcell">末尾单元格</param>
        public void CellsUnite(string startcell, string endcell)
        {
            int sRowIndex, sColIndex;
            Util.CellNameToIndex(startcell, out sRowIndex, out sColIndex);

            int eRowIndex, eColIndex;
            Util.CellNameToIndex(endcell, out eRowIndex, out eColIndex);
            // CellRangeAddress takes first row, last row, first column, last column, so the two
            // names' indexes are regrouped by axis here.
            CellRangeAddress cra = new CellRangeAddress(sRowIndex, eRowIndex, sColIndex, eColIndex);
            isheet.AddMergedRegion(cra);
        }
        /// <summary>
        /// 生成一个单元格式
        /// </summary>
        /// <returns></returns>
        public ICellStyle GetCellStyle()
        {
            // The new style belongs to the workbook but is not attached to any cell. SetCellStyle
            // attaches it.
            return iworkbook.CreateCellStyle();
        }
        public ICellStyle GetCellStyle(string CellName)
        {
            var cell = GetCell(CellName, false);
            if (cell == null)
                return null;
            else
                return cell.CellStyle;
        }
        /// <summary>
        ///赋予单元格式
        /// </summary>
        /// <param name="icellstyle"></param>
        public void SetCellStyle(string CellName, ICellStyle icellstyle)
        {
            // The cell is created if it is missing, so styling an empty cell works.
            GetCell(CellName, true).CellStyle = icellstyle;
        }
        /// <summary>
        /// 设置行的高度
        /// </summary>
        /// <param name="rowname">行名,第一行以1开始</param>
        /// <param name="height">行高</param>
        public void SetRowHeight(int rowname, short height)
        {
            if (rowname < 1)
                throw new ArgumentOutOfRangeException("rowname", Office.Properties.ResourceString.ExcelNPOIHelperRowNameToLower);
            // rowname is 1-based and shifted to the 0-based row index, creating the row if needed.
            // Height is in twentieths of a point, so 400 gives a 20-point row.
            GetRow(rowname - 1, true).Height = height;
        }
        /// <summary>
        /// 设置列的宽度
        /// </summary>
        /// <param name="colname"></param>
        /// <param name="width"></param>
        public void SetColWidth(string colname, int width)
        {
            // The width is in 1/256ths of a character, so 20 * 256 = 5120 makes a column about 20
            // characters wide.
            isheet.SetColumnWidth(Util.ColNameToIndex(colname), width);
        }
        /// <summary>
        /// 设置默认列宽和行高
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void SetDefaultHeightWidth(int width, short height)
        {
            // These defaults apply to the current sheet only. DefaultColumnWidth counts whole
            // characters, unlike SetColWidth, and DefaultRowHeight is in twentieths of a point.
            isheet.DefaultColumnWidth = width;
            isheet.DefaultRowHeight = height;
        }
        /// <summary>
        /// 复制行
        /// </summary>
        /// <param name="sourcerow">源行的行名(从1开始计算)</param>
        /// <param name="targetrow">目标行(从1开始计算)</param>
        public void CopyRow(int sourcerow, int targetrow)
        {
            // Both row numbers are 1-based. An absent source row is rejected before the copy.
            if (isheet.GetRow(sourcerow - 1) == null)
                throw new NullReferenceException(Office.Properties.ResourceString.ExcelNPOIHelperSourseRowIsEmpty);
            isheet.CopyRow(sourcerow - 1, targetrow - 1);
        }
        /// <summary>
        /// 复制sheet
        /// </summary>
        /// <param name="newsheetname"></param>
        /// <param name="copystyle"></param>
        public void CopySheet(string newsheetname, bool copystyle = true)
        {
            // The copy is made from the current sheet and then becomes the current sheet by
            // looking it up under the new name.
            isheet.CopySheet(newsheetname, copystyle);
            if ((isheet = iworkbook.GetSheet(newsheetname)) == null)
                throw new NullReferenceException(Office.Properties.ResourceString.ExcelNPOIHelperWorkSheetCopyFail);
        }
        /// <summary>
        /// 在指定列前插入列,将该列及其右侧的单元格右移,列的索引从0开始
        /// </summary>
        /// <param name="columnIdx"></param>
        /// <param name="columnCount"></param>
        public void InsertColumnsBefore(int columnIdx, int columnCount)
        {
            // LastRowNum is a 0-based index, so adding 1 gives the number of rows to visit.
            // Missing rows are skipped.
            var lastRowNo = isheet.LastRowNum + 1;
            for (int rowNo = 0; rowNo < lastRowNo; rowNo++)
            {
                var row = isheet.GetRow(rowNo);
                if (row != null)
                {
                    // This is the index of the rightmost cell. Rows that end before columnIdx have
                    // nothing to shift.
                    int cellCount = row.LastCellNum - 1;
                    if (cellCount >= columnIdx)
                    {
                        // Cells are moved from the right end leftwards so a moved cell never lands
                        // on one not yet moved. For example, with columnIdx 1 and columnCount 2,
                        // cell 2 goes to 4 and then cell 1 goes to 3, while cell 0 stays.
                        for (int cellNo = cellCount; cellNo >= columnIdx; cellNo--)
                        {
                            var cell = row.GetCell(cellNo);
                            if (cell != null)
                            {
                                row.MoveCell(cell, cellNo + columnCount);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 合并单元格
        /// </summary>
        public void MergeCells(int firstRow, int lastRow, int firstColumn, int lastColumn)
        {
            // All four bounds are 0-based and inclusive and go to NPOI unchanged, unlike the cell
            // names CellsUnite takes.
            isheet.AddMergedRegion(new CellRangeAddress(firstRow, lastRow, firstColumn, lastColumn));
        }
        /// <summary>
        /// 按照指定单元格名写入数据
        /// </summary>
        /// <param name="cellname"></param>
        /// <param name="data"></param>
        public void WriteData(string cellname, string data)
        {
            ICell cell = GetCell(cellname, true);
            // An existing cell is reused with its style unchanged, and only its type and value are
            // replaced.
            cell.SetCellType(CellType.String);
            cell.SetCellValue(data);
        }
        public void WriteData(string cellname, bool data)
        {
            ICell cell = GetCell(cellname, true);
            cell.SetCellType(CellType.Boolean);
            cell.SetCellValue(data);
        }
        public void WriteData(string cellname, double data)
        {
            ICell cell = GetCell(cellname, true);
            cell.SetCellType(CellType.Numeric);
            cell.SetCellValue(data);
        }
        public void WriteData(string cellname, DateTime data)
        {
            ICell cell = GetCell(cellname, true);
            // NPOI stores the date as a numeric serial value. No date format is applied here, so
            // GetTimeData reads it back as a date only if the cell's style already has a date
            // format.
            cell.SetCellType(CellType.Numeric);
            cell.SetCellValue(data);
        }
        public void WriteFormula(string cellname, string data)
        {
            ICell cell = GetCell(cellname, true);
            // The formula text is given without a leading "=", for example "SUM(A1:A3)".
            cell.SetCellType(CellType.Formula);
            cell.SetCellFormula(data);
        }
        /// <summary>
        /// 将数据表数据导出到excel中
        /// </summary>
        /// <param name="data">数据表</param>
        /// <param name="startCell">数据表数据导出到excel中的起始单元格</param>
        /// <param name="haveTitle">是否写入数据表标题</param>
        [Obsolete("废弃",true)]
        public void WriteData(DataTable data, string startCell = "A1", bool haveTitle = true)
        {
            WriteData(data, startCell, haveTitle, false);
        }

        public void WriteData(DataTable dtdata, string startcell, bool havetitle, bool rawData)
        {
            int rowIndex = 0, colIndex = 0;
            // startcell fixes the top-left corner. Columns then run rightwards from colIndex and
            // rows downwards from rowIndex.
            Util.CellNameToIndex(startcell, out rowIndex, out colIndex);

            if (havetitle)
            {
                for (int j = 0; j < dtdata.Columns.Count; j++)
                    WriteData(rowIndex, colIndex + j, dtdata.Columns[j].ColumnName);
                // When titles are written, data starts one row lower. For example, with a start
                // row index of 2 and two data rows, the titles go to row 2 and the data to rows 3
                // and 4.
                ++rowIndex;
            }
            // Matching below is by exact runtime type. Any other type, such as DBNull for an empty
            // field, is written as its ToString text.
            var numberTypes = new Type[] { typeof(byte), typeof(int), typeof(decimal), typeof(double), typeof(Int16), typeof(int), typeof(long),
                typeof(sbyte), typeof(float), typeof(UInt16), typeof(UInt32), typeof(UInt64) };
            var boolTypes = new Type[] { typeof(bool) };
            var dateTimeTypes = new Type[] { typeof(DateTime) };
            for (int i = 0; i < dtdata.Rows.Count; i++)
            {
                for (int j = 0; j < dtdata.Columns.Count; j++)
                {
                    var dataObj = dtdata.Rows[i][j];
                    // With rawData, each value is written as a bool, date, number or string cell
                    // by its type. Without it, every value is written as text through the index
                    // overload.
                    if (rawData)
                    {
                        // The index pair is turned back into a cell name because the typed
                        // WriteData overloads take names.
                        var targetcell = Util.CellIndexToName(rowIndex + i, colIndex + j);
                        var dataType = dataObj.GetType();
                        if (boolTypes.Any(t => t == dataType))
                        {
                            bool value = Convert.ToBoolean(dataObj);
                            WriteData(targetcell, value);
                        }
                        else if (dateTimeTypes.Any(t => t == dataType))
                        {
                            DateTime value = Convert.ToDateTime(dataObj);
                            WriteData(targetcell, value);
                        }
                        else if (numberTypes.Any(t => t == dataType))
                        {
                            double value = Convert.ToDouble(dataObj);
                            WriteData(targetcell, value);
                        }
                        else
                        {
                            string value = dataObj.ToString();
                            WriteData(targetcell, value);
                        }
                    }
                    else
                        WriteData(rowIndex + i, colIndex + j, dataObj.ToString());
                }
            }
        }
        /// <summary>
        /// 按照指定单元格名写入数据,指定全部换行的行列起始位置
        /// 下标起始为0开始!!
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <param name="data"></param>
        public void WriteData(int rowIndex, int columnIndex, string data)
        {
            WriteData(rowIndex, columnIndex, data, null);
        }
        /// <summary>
        /// 按照指定单元格名写入数据,指定全部换行的行列起始位置;没有限制
        /// 并调用超链接设置功能
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <param name="data"></param>
        /// <param name="link"></param>
        public void WriteData(int rowIndex, int columnIndex, string data, HSSFHyperlink link)
        {
            // The cell is created if missing. The value is written as a string, and then the link
            // is applied or, when null, passed through as null.
            ICell cell = GetCell(rowIndex, columnIndex, true);
            SetCellValue(cell, data);
            SetCellLink(cell, link);
        }
        /// <summary>
        /// 将数据写入单元格
        /// </summary>
        /// <param name="cell">单元格</param>
        /// <param name="value">数据</param>
        public void SetCellValue(ICell cell, string value)
        {
            // A null cell is ignored, so this method never creates cells itself.
            if (cell != null)
            {
                cell.SetCellType(CellType.String);
                cell.SetCellValue(value);
            }
        }
        /// <summary>
        /// 添加超链接
        /// 超链接的类型参考Microsoft.Office.Interop.Excel.XlHyperlinkType
        /// </summary> 
        /// <param name="cell"></param>
        /// <param name="link"></param>
        public void SetCellLink(ICell cell, HSSFHyperlink link)
        {
            if (cell != null)
            {
                // HSSFHyperlink is the XLS type; for other cells it is rebuilt as the workbook's own type.
                IHyperlink target = link;
                if (link != null && !(cell is HSSFCell))
                {
                    target = cell.Sheet.Workbook.GetCreationHelper().CreateHyperlink(link.Type);
                    // A file link set through Address keeps its path in ShortFilename; Address
                    // then reads back empty.
                    target.Address = string.IsNullOrEmpty(link.Address) ? link.ShortFilename : link.Address;
                }
                // The null branch also reaches this assignment, so a null link is passed straight
                // to the cell's Hyperlink property.
                cell.Hyperlink = target;
                if (link != null)
                {
                    // Only a non-null link replaces the cell's style. The new style carries just a
                    // blue font, so earlier formats or borders on that cell are dropped.
                    SetCellLinkStyle(cell);
                }
            }
        }
        /// <summary>
        /// 添加文件路径超链接
        /// 超链接的类型参考Microsoft.Office.Interop.Excel.XlHyperlinkType
        /// </summary> 
        /// <param name="cellname"></param>
        /// <param name="path">为空时不生成超链接</param>
        public void SetFileLink(string cellname, string path)
        {
            // A blank path returns without touching the cell. Otherwise the link is built as an
            // XLS hyperlink and SetCellLink converts it when the workbook is XLSX.
            if (string.IsNullOrWhiteSpace(path))
                return;
            HSSFHyperlink hyperLink = new HSSFHyperlink(HyperlinkType.File);
            hyperLink.Address = path;
            ICell Cell = GetCell(cellname, true);
            if (Cell != null)
                SetCellLink(Cell, hyperLink);
        }
        /// <summary>
        ///  添加网络连接超链接
        ///  超链接的类型参考Microsoft.Office.Interop.Excel.XlHyperlinkType
        /// </summary> 
        /// <param name="cellname"></param>
        /// <param name="url"></param>
        public void SetUrlLink(string cellname, string url)
        {
            // Works the same way as SetFileLink but with a URL-type link.
            if (string.IsNullOrWhiteSpace(url))
                return;
            HSSFHyperlink hyperLink = new HSSFHyperlink(HyperlinkType.Url);
            hyperLink.Address = url;
            ICell Cell = GetCell(cellname, true);
            if (Cell != null)
                SetCellLink(Cell, hyperLink);
        }
        /// <summary>
        /// 设置超连接样式
        /// </summary>
        /// <param name="cell"></param>
        public void SetCellLinkStyle(ICell cell)
        {
            // Each call creates a new style and font in the workbook rather than reusing a shared
            // one.
            ICellStyle cellStyle = cell.Sheet.Workbook.CreateCellStyle();
            IFont font = cell.Sheet.Workbook.CreateFont();
            font.Color = HSSFColor.Blue.Index;
            cellStyle.SetFont(font);
            cell.CellStyle = cellStyle;
        }


        /// <summary>
        /// 读取excel中的所有图片
        /// </summary>
        /// <returns></returns>
        public static List<PicturesInfo> GetPictures(string file)
        {
            // Loads the file into a fresh Helper, so the pictures come from that workbook's first
            // sheet only.
            return new Helper(file).GetPictures();
        }
    }
}
