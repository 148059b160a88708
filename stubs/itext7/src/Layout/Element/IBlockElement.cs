// Stand-in for iText 7's iText.Layout.Element.IBlockElement (iText 7 is not served): a block that
// turns itself into an element of the served iTextSharp port when added.
namespace iText.Layout.Element
{
    public interface IBlockElement
    {
        iTextSharp.text.IElement ToTarget();
    }
}
