// Stand-in for iText 7's iText.Kernel.Pdf.PdfWriter (iText 7 is not served): holds the target
// path; the file is written by the served iTextSharp port once a layout Document opens the PDF.
namespace iText.Kernel.Pdf
{
    public class PdfWriter
    {
        public PdfWriter(string filename)
        {
            FileName = filename;
        }

        internal string FileName { get; }
    }
}
