// Stand-in for Syncfusion.DocIO.DLS.WPageSetup (Syncfusion.DocIO): the page of a section. A new
// section has a Letter page (612 x 792 points) with one-inch margins; DocIORenderer makes each PDF
// page this size.
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public class WPageSetup
    {
        public MarginsF Margins { get; set; } = new MarginsF(72, 72, 72, 72);
        public SizeF PageSize { get; set; } = new SizeF(612, 792);
    }
}
