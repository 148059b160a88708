// Stand-in for iText 7's iText.Pdfa.PdfADocument (iText 7 is not served): writes the output
// intent with its ICC profile and the XMP metadata through the served iTextSharp port. That port
// knows PDF/A-1B only, so that is the conformance it declares for any level asked for.
using iText.Kernel.Pdf;
using iTextSharp.text.pdf;

namespace iText.Pdfa
{
    public class PdfADocument : Kernel.Pdf.PdfDocument
    {
        public PdfADocument(Kernel.Pdf.PdfWriter writer, PdfAConformanceLevel conformanceLevel, PdfOutputIntent outputIntent) : base(writer)
        {
            ConformanceLevel = conformanceLevel;
            OutputIntent = outputIntent;
        }

        internal PdfAConformanceLevel ConformanceLevel { get; }

        internal PdfOutputIntent OutputIntent { get; }

        internal override void BeforeOpen()
        {
            TargetWriter.PdfxConformance = iTextSharp.text.pdf.PdfWriter.PDFA1B;
        }

        internal override void AfterOpen()
        {
            TargetWriter.SetOutputIntents(OutputIntent.OutputConditionIdentifier ?? "Custom", OutputIntent.OutputCondition ?? string.Empty,
                OutputIntent.RegistryName, OutputIntent.Info, IccProfile.GetInstance(OutputIntent.IccProfile));
        }

        internal override void BeforeClose()
        {
            TargetWriter.CreateXmpMetadata();
        }
    }
}
