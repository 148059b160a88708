// Stand-in for Aspose.Words (a paid-licence library), handing on to NPOI XWPF.
using System.IO;
using Aspose.Words.MailMerging;
using NPOI.XWPF.UserModel;

namespace Aspose.Words
{
    /// <summary>
    /// A Word document opened from a file (Office Open XML content, whatever the extension) and
    /// held as an NPOI XWPFDocument.
    /// </summary>
    public class Document
    {
        internal XWPFDocument Xwpf { get; }

        public Document(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                Xwpf = new XWPFDocument(stream);
            }
            MailMerge = new MailMerge(this);
        }

        /// <summary>邮件合并（合并域与区域）</summary>
        public MailMerge MailMerge { get; }

        /// <summary>
        /// Saves to the file, creating its folder when missing.
        /// </summary>
        public void Save(string fileName)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
            Directory.CreateDirectory(folder);
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                Xwpf.Write(stream);
            }
        }

        /// <summary>
        /// Saves to the file; every format is written as Office Open XML (see SaveFormat).
        /// </summary>
        public void Save(string fileName, SaveFormat saveFormat)
        {
            Save(fileName);
        }
    }
}
