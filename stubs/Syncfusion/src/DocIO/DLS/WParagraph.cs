// Stand-in for Syncfusion.DocIO.DLS.WParagraph (Syncfusion.DocIO): a paragraph that holds the charts
// appended to it, in order.
using System.Collections.Generic;

namespace Syncfusion.DocIO.DLS
{
    public class WParagraph
    {
        internal List<WChart> Charts { get; } = new List<WChart>();

        /// <summary>
        /// Adds a chart of the given size in points at the end of the paragraph.
        /// </summary>
        public WChart AppendChart(float width, float height)
        {
            var chart = new WChart(width, height);
            Charts.Add(chart);
            return chart;
        }
    }
}
