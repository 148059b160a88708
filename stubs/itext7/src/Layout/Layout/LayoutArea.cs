// Stand-in for iText 7's iText.Layout.Layout.LayoutArea (iText 7 is not served): the area left for
// content on the page.
using iText.Kernel.Geom;

namespace iText.Layout.Layout
{
    public class LayoutArea
    {
        private readonly Rectangle bBox;

        internal LayoutArea(Rectangle bBox)
        {
            this.bBox = bBox;
        }

        public Rectangle GetBBox()
        {
            return bBox;
        }
    }
}
