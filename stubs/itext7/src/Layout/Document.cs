// Stand-in for iText 7's iText.Layout.Document (iText 7 is not served): opens the PDF document
// with the page size and adds the elements to it through the served iTextSharp port.
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Layout.Element;
using iText.Layout.Renderer;

namespace iText.Layout
{
    public class Document
    {
        private readonly PdfDocument pdfDocument;

        public Document(PdfDocument pdfDoc, PageSize pageSize)
        {
            pdfDocument = pdfDoc;
            pdfDocument.Open(pageSize);
        }

        public Document Add(IBlockElement element)
        {
            pdfDocument.Target.Add(element.ToTarget());
            return this;
        }

        public Document Add(AreaBreak areaBreak)
        {
            pdfDocument.Target.NewPage();
            return this;
        }

        public DocumentRenderer GetRenderer()
        {
            return new DocumentRenderer(pdfDocument.Target);
        }

        /// <summary>Closes the PDF document too, as iText 7 does.</summary>
        public void Close()
        {
            pdfDocument.Close();
        }
    }
}
