// Stand-in for iText 7's iText.Layout.Element.AreaBreak (iText 7 is not served): a page break.
using iText.Layout.Properties;

namespace iText.Layout.Element
{
    public class AreaBreak
    {
        public AreaBreak(AreaBreakType? areaBreakType)
        {
        }
    }
}
