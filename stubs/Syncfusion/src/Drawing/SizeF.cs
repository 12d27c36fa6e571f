// Stand-in for Syncfusion.Drawing.SizeF (Syncfusion.Drawing): a width and height in points.
namespace Syncfusion.Drawing
{
    public struct SizeF
    {
        public float Width { get; set; }
        public float Height { get; set; }

        public SizeF(float width, float height)
        {
            Width = width;
            Height = height;
        }
    }
}
