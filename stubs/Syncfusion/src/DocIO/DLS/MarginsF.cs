// Stand-in for Syncfusion.DocIO.DLS.MarginsF (Syncfusion.DocIO): the page margins of a section, in
// points.
namespace Syncfusion.DocIO.DLS
{
    public class MarginsF
    {
        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }

        public MarginsF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
