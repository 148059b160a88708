// Stand-in for iText 7's iText.Kernel.Geom.Rectangle (iText 7 is not served).
namespace iText.Kernel.Geom
{
    public class Rectangle
    {
        public Rectangle(float width, float height)
        {
            Width = width;
            Height = height;
        }

        internal float Width { get; }

        internal float Height { get; }

        public float GetWidth()
        {
            return Width;
        }
    }
}
