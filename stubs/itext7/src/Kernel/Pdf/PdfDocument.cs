// Stand-in for iText 7's iText.Kernel.Pdf.PdfDocument (iText 7 is not served): owns the served
// iTextSharp port's document and writer, opened by the layout Document with its page size.
using System.IO;

namespace iText.Kernel.Pdf
{
    public class PdfDocument
    {
        private Stream output;

        public PdfDocument(PdfWriter writer)
        {
            Writer = writer;
        }

        internal PdfWriter Writer { get; }

        internal iTextSharp.text.Document Target { get; private set; }

        internal iTextSharp.text.pdf.PdfWriter TargetWriter { get; private set; }

        /// <summary>Opens the PDF with the given page size and the iText 7 default margins of 36pt.</summary>
        internal void Open(Geom.PageSize pageSize)
        {
            Target = new iTextSharp.text.Document(new iTextSharp.text.Rectangle(pageSize.Width, pageSize.Height), 36, 36, 36, 36);
            output = new FileStream(Writer.FileName, FileMode.Create);
            TargetWriter = iTextSharp.text.pdf.PdfWriter.GetInstance(Target, output);
            BeforeOpen();
            Target.Open();
            AfterOpen();
        }

        internal virtual void BeforeOpen()
        {
        }

        internal virtual void AfterOpen()
        {
        }

        internal virtual void BeforeClose()
        {
        }

        /// <summary>Writes the end of the file; a second call does nothing.</summary>
        public void Close()
        {
            if (Target == null || Target.IsOpen() == false)
                return;
            BeforeClose();
            Target.Close();
        }
    }
}
