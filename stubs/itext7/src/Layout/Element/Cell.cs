// Stand-in for iText 7's iText.Layout.Element.Cell (iText 7 is not served): a table cell written as
// a cell of the served iTextSharp port.
using System.Collections.Generic;

namespace iText.Layout.Element
{
    /// <summary>
    /// Holds paragraphs and a width. ToTarget puts the paragraphs into one iTextSharp cell, aligned
    /// vertically as a paragraph asks.
    /// </summary>
    public class Cell
    {
        private readonly List<Paragraph> content = new List<Paragraph>();

        internal float? Width { get; private set; }

        public Cell Add(Paragraph element)
        {
            content.Add(element);
            return this;
        }

        public Cell SetWidth(float width)
        {
            Width = width;
            return this;
        }

        internal iTextSharp.text.pdf.PdfPCell ToTarget()
        {
            var cell = new iTextSharp.text.pdf.PdfPCell();
            foreach (var paragraph in content)
            {
                cell.AddElement(paragraph.ToTarget());
                if (paragraph.VerticalAlignment == Properties.VerticalAlignment.MIDDLE)
                    cell.VerticalAlignment = iTextSharp.text.Element.ALIGN_MIDDLE;
                else if (paragraph.VerticalAlignment == Properties.VerticalAlignment.BOTTOM)
                    cell.VerticalAlignment = iTextSharp.text.Element.ALIGN_BOTTOM;
            }
            return cell;
        }
    }
}
