// Stand-in for Com.Syncfusion.Charts.ChartSeries (Syncfusion SfChart for Xamarin.Android): a series of
// data points, read from the items of ItemsSource: the x value (the point's name) from the item's
// member named by XBindingPath, the y value from the one named by YBindingPath. It holds its
// selection (SelectedDataPointIndex, -1: none); EnableAnimation is held only, as nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Views;

namespace Com.Syncfusion.Charts
{
    public abstract class ChartSeries
    {
        int _selectedDataPointIndex = -1;

        /// <summary>
        /// The chart showing the series, or null.
        /// </summary>
        internal SfChart Chart { get; set; }

        public IEnumerable ItemsSource { get; set; }

        public string XBindingPath { get; set; }

        public string YBindingPath { get; set; }

        public ChartColorModel ColorModel { get; set; }

        public bool DataPointSelectionEnabled { get; set; }

        public bool EnableAnimation { get; set; }

        public int SelectedDataPointIndex
        {
            get => _selectedDataPointIndex;
            set
            {
                if (_selectedDataPointIndex == value)
                {
                    return;
                }
                _selectedDataPointIndex = value;
                Chart?.Refresh();
                Chart?.OnSelectionChanged(value);
            }
        }

        /// <summary>
        /// The views of the data points, in the chart.
        /// </summary>
        internal abstract IEnumerable<View> CreateDataPointViews(Context context);

        /// <summary>
        /// The x and y values of each item of ItemsSource, in order (a y value that is missing counts 0).
        /// </summary>
        internal List<(string X, double Y)> DataPoints()
        {
            var points = new List<(string X, double Y)>();
            if (ItemsSource == null)
            {
                return points;
            }
            foreach (var item in ItemsSource)
            {
                var x = ValueOf(item, XBindingPath);
                var y = ValueOf(item, YBindingPath);
                points.Add((Convert.ToString(x, CultureInfo.CurrentCulture), y == null ? 0 : Convert.ToDouble(y, CultureInfo.InvariantCulture)));
            }
            return points;
        }

        /// <summary>
        /// The colour of the data point at the index: from the custom colours of the colour model
        /// (repeated when there are fewer colours than points), or null when it has none.
        /// </summary>
        internal Android.Graphics.Color? ColorOf(int index)
        {
            var colors = ColorModel?.Palette == ChartColorPalette.Custom ? ColorModel.CustomColors : null;
            return colors == null || colors.Count == 0 ? null : colors[index % colors.Count];
        }

        static object ValueOf(object item, string path)
        {
            if (item == null || string.IsNullOrEmpty(path))
            {
                return null;
            }
            var type = item.GetType();
            var property = type.GetProperty(path);
            if (property != null)
            {
                return property.GetValue(item);
            }
            return type.GetField(path)?.GetValue(item);
        }
    }
}
