// Stand-in for iText 7's iText.IO.Font.PdfEncodings (iText 7 is not served): the one encoding name
// TortaVia.Office passes, which the served iTextSharp port understands under the same name.
namespace iText.IO.Font
{
    public static class PdfEncodings
    {
        public const string IDENTITY_H = "Identity-H";
    }
}
