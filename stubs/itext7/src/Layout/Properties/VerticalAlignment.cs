// Stand-in for iText 7's iText.Layout.Properties.VerticalAlignment (iText 7 is not served).
namespace iText.Layout.Properties
{
    public enum VerticalAlignment
    {
        TOP,
        MIDDLE,
        BOTTOM,
    }
}
