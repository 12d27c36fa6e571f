// Stand-in for Com.Syncfusion.Charts.ChartSeriesCollection (Syncfusion SfChart for Xamarin.Android):
// the series of a chart. Adding or removing a series shows or takes away its data points.
using System.Collections.ObjectModel;

namespace Com.Syncfusion.Charts
{
    public class ChartSeriesCollection : Collection<ChartSeries>
    {
        readonly SfChart _chart;

        internal ChartSeriesCollection(SfChart chart)
        {
            _chart = chart;
        }

        protected override void InsertItem(int index, ChartSeries item)
        {
            base.InsertItem(index, item);
            item.Chart = _chart;
            _chart.Refresh();
        }

        protected override void SetItem(int index, ChartSeries item)
        {
            this[index].Chart = null;
            base.SetItem(index, item);
            item.Chart = _chart;
            _chart.Refresh();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Chart = null;
            base.RemoveItem(index);
            _chart.Refresh();
        }

        protected override void ClearItems()
        {
            foreach (var series in this)
            {
                series.Chart = null;
            }
            base.ClearItems();
            _chart.Refresh();
        }
    }
}
