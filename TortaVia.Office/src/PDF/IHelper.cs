/*
 * Declares the PDF helper contract: write aligned text at a font size, write a DataTable with
 * given column widths, fonts and alignments, start pages and save. Also defines enums for helper
 * kind, alignment and page size.
 */
using System.Data;
namespace TortaVia.Office.PDF
{
    public enum HelperType
    {
        Default,
        IText5,
    }

    public interface IHelper
    {
        void WriteString(string value, Align align, int size);
        void WriteDataTable(DataTable table, int tableWidth, int tableTitleFontSize, int[] columnWidth, int cellFontSize, Align[] titleRowAligns, Align[] cellAlign);
        void CreatNewPage();
        void SaveDocument(string path);
    }

    public enum Align
    {
        LEFT,
        CENTER,
        RIGHT
    }

    public enum PageSize
    {
        A4,
        A3,
        A4_ROTATE,
        A3_ROTATE
    }
}
