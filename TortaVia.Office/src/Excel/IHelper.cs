/*
 * Declares the Excel helper contract used by the program. Callers select a sheet, read and write
 * cells by name such as "B3" or by row and column index, and move whole DataTables in and out.
 * They can also merge, size and copy rows and sheets, set links, list pictures and save. Each call
 * acts on whichever sheet the implementation currently holds. HelperType names the helper kind.
 * ExcelType chooses the format of a new workbook.
 */
using System;
using System.Collections.Generic;
using System.Data;
namespace TortaVia.Office.Excel
{
    /// <summary>
    /// Excel帮助类的抽象接口
    /// 直接引用帮助方法则为Default
    /// </summary>
    public enum HelperType
    {
        Default=0,
        NPOI=1,
    }
    /// <summary>
    /// Excel在初始化的时候是否含有sheet
    /// </summary>
    public enum ExcelType
    {
        XLS,
        XLSX,
        /// <summary>
        /// The NPOI Helper(ExcelType) constructor accepts only XLS and XLSX and throws
        /// ArgumentException for this value.
        /// </summary>
        USER,
    }
    public interface IHelper
    {
        int SheetNum { get; }
        void CellsUnite(String startcell, String endcell);
        void ChangeSheet(int SheetIndex);
        void ChangeSheet(string SheetName);
        void ChangeSheetName(String sheetname);
        void CopyRow(int sourcerow, int targetrow);
        void CopySheet(String newsheetname, bool copystyle = true);
        void CreatSheet(String sheetname = null);
        String GetData(String cellname);
        DateTime? GetTimeData(String cellname);
        Double? GetNumberData(String cellname);
        bool? GetBoolData(String cellname);
        List<PicturesInfo> GetPictures();
        DataTable GetSheetData(bool haveTitle = true);
        DataTable GetSheetData(bool haveTitle, bool rawData);
        void InsertColumnsBefore(int columnIdx, int columnCount);
        void MergeCells(int firstRow, int lastRow, int firstColumn, int lastColumn);
        void SaveExcel(String FileName);
        void SetColWidth(string colname, int width);
        void SetDefaultHeightWidth(int width, short height);
        void SetRowHeight(int rowname, short height);
        /// <summary>
        /// With error set to true in Obsolete, any call to this overload fails to compile, so
        /// callers must use the four-argument form.
        /// </summary>
        [Obsolete("废弃", true)]
        void WriteData(DataTable data, string startCell = "A1", bool haveTitle = true);
        void WriteData(DataTable data,string startCell,bool haveTitle,bool rawData);
        /// <summary>
        /// In the NPOI implementation both indexes start at 0 and the text is stored as a string
        /// cell.
        /// </summary>
        void WriteData(int rowIndex, int columnIndex, String data);
        void WriteData(String cellname, bool data);
        void WriteData(String cellname, double data);
        void WriteData(String cellname, String data);
        void WriteData(String cellname, DateTime data);
        void SetFileLink(String cellname, String path);
        void SetUrlLink(string cellname, string url);
        void WriteFormula(String cellname, String data);
    }
}
