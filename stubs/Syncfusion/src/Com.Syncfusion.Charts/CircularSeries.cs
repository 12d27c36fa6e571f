// Stand-in for Com.Syncfusion.Charts.CircularSeries and PieSeries (Syncfusion SfChart for
// Xamarin.Android): a series of slices in proportion to the y values. Each point with a slice (a y
// value above zero) is one line of text in the chart: its x value, then, when DataMarker.ShowLabel,
// its data label (the y value, or its share of the total as a percentage), in the point's colour;
// it takes a tap when DataPointSelectionEnabled and shows as selected when it is. SmartLabelsEnabled
// and DataMarkerPosition are held only, as nothing is drawn.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Com.Syncfusion.Charts
{
    public abstract class CircularSeries : ChartSeries
    {
        public ChartDataMarker DataMarker { get; set; } = new ChartDataMarker();

        public CircularSeriesDataMarkerPosition DataMarkerPosition { get; set; }

        public bool SmartLabelsEnabled { get; set; }

        internal override IEnumerable<View> CreateDataPointViews(Context context)
        {
            var points = DataPoints();
            double total = points.Where(p => p.Y > 0).Sum(p => p.Y);
            for (int i = 0; i < points.Count; i++)
            {
                if (points[i].Y <= 0)
                {
                    continue;
                }
                int index = i;
                var view = new DataPointView(context) { Text = points[i].X + LabelOf(points[i].Y, total), Selected = index == SelectedDataPointIndex };
                if (ColorOf(i) is Android.Graphics.Color color)
                {
                    view.SetTextColor(color);
                }
                if (DataPointSelectionEnabled)
                {
                    view.Click += (sender, e) => SelectedDataPointIndex = SelectedDataPointIndex == index ? -1 : index;
                }
                yield return view;
            }
        }

        string LabelOf(double y, double total)
        {
            if (DataMarker == null || !DataMarker.ShowLabel)
            {
                return "";
            }
            return DataMarker.LabelContent == LabelContent.Percentage
                ? ": " + (y / total * 100).ToString("0.##", CultureInfo.CurrentCulture) + "%"
                : ": " + y.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The line of one data point in the chart.
        /// </summary>
        sealed class DataPointView : TextView
        {
            public DataPointView(Context context) : base(context)
            {
            }
        }
    }

    public class PieSeries : CircularSeries
    {
    }

    public enum CircularSeriesDataMarkerPosition
    {
        OutsideExtended,
    }
}
