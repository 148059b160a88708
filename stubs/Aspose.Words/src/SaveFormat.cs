// Stand-in for Aspose.Words (a paid-licence library), handing on to NPOI XWPF.
namespace Aspose.Words
{
    /// <summary>
    /// Output format of Document.Save. NPOI writes only Office Open XML, so Doc is written as
    /// docx content under the caller's file name (Word and LibreOffice open it by its content).
    /// </summary>
    public enum SaveFormat
    {
        Doc = 10,
    }
}
