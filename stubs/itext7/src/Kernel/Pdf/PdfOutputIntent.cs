// Stand-in for iText 7's iText.Kernel.Pdf.PdfOutputIntent (iText 7 is not served): keeps the
// condition texts and reads the ICC profile from the stream, which it then closes.
using System.IO;

namespace iText.Kernel.Pdf
{
    public class PdfOutputIntent
    {
        public PdfOutputIntent(string outputConditionIdentifier, string outputCondition, string registryName, string info, Stream iccStream)
        {
            OutputConditionIdentifier = outputConditionIdentifier;
            OutputCondition = outputCondition;
            RegistryName = registryName;
            Info = info;
            using (var ms = new MemoryStream())
            {
                iccStream.CopyTo(ms);
                IccProfile = ms.ToArray();
            }
            iccStream.Dispose();
        }

        internal string OutputConditionIdentifier { get; }
        internal string OutputCondition { get; }
        internal string RegistryName { get; }
        internal string Info { get; }
        internal byte[] IccProfile { get; }
    }
}
