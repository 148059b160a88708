// Stand-in for iText 7's iText.Layout.Properties.AreaBreakType (iText 7 is not served).
namespace iText.Layout.Properties
{
    public enum AreaBreakType
    {
        NEXT_PAGE,
    }
}
