// Stand-in for the formatting parts of Syncfusion.DocIO.DLS.WChart (Syncfusion.DocIO /
// Syncfusion.OfficeChart): the title's font, the chart area border, the category axis labels and the
// legend, which is shown until Delete is called.
using Syncfusion.OfficeChart;

namespace Syncfusion.DocIO.DLS
{
    public class ChartTextArea
    {
        public string FontName { get; set; } = "Calibri";
        public double Size { get; set; } = 14;
    }

    public class ChartFrameFormat
    {
        public ChartBorder Border { get; } = new ChartBorder();
    }

    public class ChartBorder
    {
        public OfficeChartLinePattern LinePattern { get; set; }
    }

    public class ChartCategoryAxis
    {
        public ChartRange CategoryLabels { get; set; }
    }

    public class ChartLegend
    {
        internal bool IsDeleted { get; private set; }

        public void Delete()
        {
            IsDeleted = true;
        }
    }
}
