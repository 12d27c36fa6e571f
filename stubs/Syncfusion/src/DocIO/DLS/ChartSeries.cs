// Stand-in for the series of Syncfusion.DocIO.DLS.WChart (Syncfusion.DocIO / Syncfusion.OfficeChart):
// each series has a name, a range of values and its data points. DefaultDataPoint holds the data
// label settings of every point; DataPoints[i] holds point i's fill colour, which starts as the i-th
// colour of the Office palette.
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.OfficeChart;

namespace Syncfusion.DocIO.DLS
{
    public class ChartSeriesCollection
    {
        private readonly List<ChartSerie> series = new List<ChartSerie>();

        internal int Count => series.Count;
        internal ChartSerie this[int index] => series[index];

        public ChartSerie Add(string name)
        {
            var serie = new ChartSerie(name);
            series.Add(serie);
            return serie;
        }
    }

    public class ChartSerie
    {
        internal ChartSerie(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public ChartRange Values { get; set; }
        public ChartDataPoints DataPoints { get; } = new ChartDataPoints();
    }

    public class ChartDataPoints
    {
        private static readonly Color[] Palette =
        {
            Color.FromArgb(68, 114, 196), Color.FromArgb(237, 125, 49), Color.FromArgb(165, 165, 165),
            Color.FromArgb(255, 192, 0), Color.FromArgb(91, 155, 213), Color.FromArgb(112, 173, 71)
        };
        private readonly Dictionary<int, ChartDataPoint> points = new Dictionary<int, ChartDataPoint>();

        public ChartDataPoint DefaultDataPoint { get; } = new ChartDataPoint(Palette[0]);

        public ChartDataPoint this[int index]
        {
            get
            {
                if (!points.TryGetValue(index, out ChartDataPoint point))
                {
                    point = new ChartDataPoint(Palette[index % Palette.Length]);
                    points[index] = point;
                }
                return point;
            }
        }
    }

    public class ChartDataPoint
    {
        internal ChartDataPoint(Color color)
        {
            DataFormat.Fill.ForeColor = color;
        }

        /// <summary>
        /// Each point gets its own DataLabels here, and DefaultDataPoint's label settings are never
        /// copied to it; DocIORenderer reads labels only from DefaultDataPoint, so settings made on
        /// DataPoints[i].DataLabels are not drawn. In the library, DefaultDataPoint's formatting
        /// applies to every point.
        /// </summary>
        public ChartDataLabels DataLabels { get; } = new ChartDataLabels();
        public ChartSerieDataFormat DataFormat { get; } = new ChartSerieDataFormat();
    }

    public class ChartDataLabels
    {
        public bool IsPercentage { get; set; }
        public bool IsLegendKey { get; set; }
        public OfficeDataLabelPosition Position { get; set; }
        public bool Bold { get; set; }
        public double Size { get; set; } = 10;
        public Color RGBColor { get; set; } = Color.Black;
    }

    public class ChartSerieDataFormat
    {
        public ChartFillFormat Fill { get; } = new ChartFillFormat();
    }

    public class ChartFillFormat
    {
        public Color ForeColor { get; set; }
    }
}
