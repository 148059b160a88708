// Stand-in for iText 7's iText.Kernel.Font.PdfFont (iText 7 is not served): wraps a font of the
// served iTextSharp port.
namespace iText.Kernel.Font
{
    public class PdfFont
    {
        internal PdfFont(iTextSharp.text.pdf.BaseFont baseFont)
        {
            BaseFont = baseFont;
        }

        internal iTextSharp.text.pdf.BaseFont BaseFont { get; }
    }
}
