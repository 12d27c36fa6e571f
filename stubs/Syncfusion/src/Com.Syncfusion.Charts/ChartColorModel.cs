// Stand-in for Com.Syncfusion.Charts.ChartColorModel and ChartColorPalette (Syncfusion SfChart for
// Xamarin.Android): the colours of a series' data points; with the Custom palette, CustomColors in
// the order of the points.
using System.Collections.Generic;
using Android.Graphics;

namespace Com.Syncfusion.Charts
{
    public class ChartColorModel
    {
        public ChartColorModel(ChartColorPalette palette)
        {
            Palette = palette;
        }

        internal ChartColorPalette Palette { get; }

        public IList<Color> CustomColors { get; set; } = new List<Color>();
    }

    public enum ChartColorPalette
    {
        Custom,
    }
}
