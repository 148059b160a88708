// Stand-in for iText 7's iText.Kernel.Pdf.PdfAConformanceLevel (iText 7 is not served): the level
// TortaVia.Office asks for.
namespace iText.Kernel.Pdf
{
    public enum PdfAConformanceLevel
    {
        PDF_A_3U,
    }
}
