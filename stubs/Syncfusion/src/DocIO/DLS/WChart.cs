// Stand-in for Syncfusion.DocIO.DLS.WChart (Syncfusion.DocIO): a chart in a Word document. It keeps
// what the caller sets: the type, the title and its font, the chart area border, the sheet of data
// (ChartData), the series with their values, data labels and point colours, the category labels and
// whether the legend is shown. DocIORenderer draws it from these.
using System.Collections.Generic;
using System.Globalization;
using Syncfusion.Drawing;
using Syncfusion.OfficeChart;

namespace Syncfusion.DocIO.DLS
{
    public class WChart
    {
        internal float Width { get; }
        internal float Height { get; }

        internal WChart(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public OfficeChartType ChartType { get; set; }
        public string ChartTitle { get; set; }
        public ChartTextArea ChartTitleArea { get; } = new ChartTextArea();
        public ChartFrameFormat ChartArea { get; } = new ChartFrameFormat();
        public ChartData ChartData { get; } = new ChartData();
        public ChartSeriesCollection Series { get; } = new ChartSeriesCollection();
        public ChartCategoryAxis PrimaryCategoryAxis { get; } = new ChartCategoryAxis();
        public ChartLegend Legend { get; } = new ChartLegend();

        /// <summary>
        /// The points of the first series (the one a pie shows): the category label, the value and
        /// the fill colour of each value in its Values range. A point without a category label is
        /// named by its number from 1.
        /// </summary>
        internal List<ChartPoint> GetPoints()
        {
            var points = new List<ChartPoint>();
            if (Series.Count == 0 || Series[0].Values == null) return points;
            var serie = Series[0];
            var values = serie.Values.GetCells();
            var labels = PrimaryCategoryAxis.CategoryLabels?.GetCells() ?? new List<object>();
            for (int i = 0; i < values.Count; i++)
            {
                string label = i < labels.Count && labels[i] != null ? System.Convert.ToString(labels[i], CultureInfo.InvariantCulture) : (i + 1).ToString(CultureInfo.InvariantCulture);
                double value = values[i] == null ? 0 : System.Convert.ToDouble(values[i], CultureInfo.InvariantCulture);
                points.Add(new ChartPoint(label, value, serie.DataPoints[i].DataFormat.Fill.ForeColor));
            }
            return points;
        }
    }

    internal class ChartPoint
    {
        public string Label { get; }
        public double Value { get; }
        public Color Color { get; }

        public ChartPoint(string label, double value, Color color)
        {
            Label = label;
            Value = value;
            Color = color;
        }
    }
}
