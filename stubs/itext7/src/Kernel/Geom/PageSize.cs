// Stand-in for iText 7's iText.Kernel.Geom.PageSize (iText 7 is not served): sizes in points.
namespace iText.Kernel.Geom
{
    public class PageSize : Rectangle
    {
        public static readonly PageSize A3 = new PageSize(842, 1191);
        public static readonly PageSize A4 = new PageSize(595, 842);

        public PageSize(float width, float height) : base(width, height)
        {
        }

        /// <summary>A new page size with width and height swapped (landscape).</summary>
        public PageSize Rotate()
        {
            return new PageSize(Height, Width);
        }
    }
}
