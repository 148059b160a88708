// Stand-in for iText 7's iText.Layout.Element.Table (iText 7 is not served): written as a table of
// the served iTextSharp port, header cells first and repeated on each page.
using System.Collections.Generic;
using System.Linq;

namespace iText.Layout.Element
{
    public class Table : IBlockElement
    {
        private readonly int numColumns;
        private readonly List<Cell> headerCells = new List<Cell>();
        private readonly List<Cell> cells = new List<Cell>();
        private float? width;

        public Table(int numColumns)
        {
            this.numColumns = numColumns;
        }

        public Table SetWidth(float width)
        {
            this.width = width;
            return this;
        }

        public Table AddHeaderCell(Cell headerCell)
        {
            headerCells.Add(headerCell);
            return this;
        }

        public Table AddCell(Cell cell)
        {
            cells.Add(cell);
            return this;
        }

        /// <summary>
        /// Column widths come from the header cells when every one of them has a width.
        /// </summary>
        public iTextSharp.text.IElement ToTarget()
        {
            var table = new iTextSharp.text.pdf.PdfPTable(numColumns);
            if (width != null)
            {
                table.TotalWidth = width.Value;
                table.LockedWidth = true;
            }
            if (headerCells.Count == numColumns && headerCells.All(c => c.Width != null))
                table.SetWidths(headerCells.Select(c => c.Width.Value).ToArray());
            foreach (var cell in headerCells.Concat(cells))
                table.AddCell(cell.ToTarget());
            table.HeaderRows = (headerCells.Count + numColumns - 1) / numColumns;
            return table;
        }
    }
}
