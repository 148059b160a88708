// Stand-in for iText 7's iText.Kernel.Font.PdfFontFactory (iText 7 is not served): loads the font
// file through the served iTextSharp port.
using System.IO;
using iTextSharp.text.pdf;

namespace iText.Kernel.Font
{
    public static class PdfFontFactory
    {
        /// <summary>
        /// Identity-H fonts are written as Type0 fonts, which are always embedded (as in iText 7, and as
        /// PDF/A needs), whatever <paramref name="embedded"/> says. An OpenType font with CFF outlines
        /// ("OTTO") goes in whole: the served port fails to subset CID-keyed CFF fonts.
        /// </summary>
        public static PdfFont CreateFont(string fontProgram, string encoding, bool embedded)
        {
            var bytes = File.ReadAllBytes(fontProgram);
            var baseFont = BaseFont.CreateFont(fontProgram, encoding, BaseFont.EMBEDDED, false, bytes, null);
            if (bytes.Length > 4 && bytes[0] == 'O' && bytes[1] == 'T' && bytes[2] == 'T' && bytes[3] == 'O')
                baseFont.Subset = false;
            return new PdfFont(baseFont);
        }
    }
}
