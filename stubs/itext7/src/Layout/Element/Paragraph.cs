// Stand-in for iText 7's iText.Layout.Element.Paragraph (iText 7 is not served): text with font,
// size and alignments, written as a paragraph of the served iTextSharp port.
using iText.Kernel.Font;
using iText.Layout.Properties;

namespace iText.Layout.Element
{
    public class Paragraph : IBlockElement
    {
        private readonly string text;
        private PdfFont font;
        private float fontSize = 12;
        private TextAlignment? textAlignment;

        public Paragraph(string text)
        {
            this.text = text;
        }

        internal VerticalAlignment? VerticalAlignment { get; private set; }

        public Paragraph SetFont(PdfFont font)
        {
            this.font = font;
            return this;
        }

        public Paragraph SetFontSize(float fontSize)
        {
            this.fontSize = fontSize;
            return this;
        }

        public Paragraph SetTextAlignment(TextAlignment? alignment)
        {
            textAlignment = alignment;
            return this;
        }

        public Paragraph SetVerticalAlignment(VerticalAlignment? alignment)
        {
            VerticalAlignment = alignment;
            return this;
        }

        /// <summary>
        /// Text of white space only draws no glyph (iText 7 trims it from the line), so it becomes an
        /// empty line of the font size: the served port would otherwise write the font, and a PDF/A
        /// file must embed every font it names, the default Helvetica included.
        /// </summary>
        public iTextSharp.text.IElement ToTarget()
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                var blank = new iTextSharp.text.pdf.PdfPTable(1) { WidthPercentage = 100 };
                blank.AddCell(new iTextSharp.text.pdf.PdfPCell { FixedHeight = fontSize * 1.2f, Border = iTextSharp.text.Rectangle.NO_BORDER });
                return blank;
            }
            var targetFont = font == null ? new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, fontSize) : new iTextSharp.text.Font(font.BaseFont, fontSize);
            var paragraph = new iTextSharp.text.Paragraph(text, targetFont);
            switch (textAlignment)
            {
                case TextAlignment.CENTER: paragraph.Alignment = iTextSharp.text.Element.ALIGN_CENTER; break;
                case TextAlignment.RIGHT: paragraph.Alignment = iTextSharp.text.Element.ALIGN_RIGHT; break;
                default: paragraph.Alignment = iTextSharp.text.Element.ALIGN_LEFT; break;
            }
            return paragraph;
        }
    }
}
