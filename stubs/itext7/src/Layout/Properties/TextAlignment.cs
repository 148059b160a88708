// Stand-in for iText 7's iText.Layout.Properties.TextAlignment (iText 7 is not served).
namespace iText.Layout.Properties
{
    public enum TextAlignment
    {
        LEFT,
        CENTER,
        RIGHT,
    }
}
