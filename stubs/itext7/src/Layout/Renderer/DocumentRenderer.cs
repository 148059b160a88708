// Stand-in for iText 7's iText.Layout.Renderer.DocumentRenderer (iText 7 is not served): reports
// the current page's area inside the margins of the served iTextSharp port's document.
using iText.Kernel.Geom;
using iText.Layout.Layout;

namespace iText.Layout.Renderer
{
    public class DocumentRenderer
    {
        private readonly iTextSharp.text.Document target;

        internal DocumentRenderer(iTextSharp.text.Document target)
        {
            this.target = target;
        }

        public LayoutArea GetCurrentArea()
        {
            return new LayoutArea(new Rectangle(target.Right - target.Left, target.Top - target.Bottom));
        }
    }
}
