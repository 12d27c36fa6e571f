// Stand-in for Com.Syncfusion.Charts.SfChart (Syncfusion SfChart for Xamarin.Android): a chart view
// holding its series and their data. Nothing is drawn: the data points of its series are its child
// views, one line of text each (see CircularSeries), made afresh when a series is added or removed or
// a selection changes. A data point of a series that allows selection takes a tap, which selects it
// (or clears the selection when it was the selected one); a change of a series' selection, by a tap
// or by the app, raises SelectionChanged with the newly selected index (-1: none).
using System;
using Android.Content;
using Android.Widget;

namespace Com.Syncfusion.Charts
{
    public class SfChart : FrameLayout
    {
        public SfChart(Context context) : base(context)
        {
            Series = new ChartSeriesCollection(this);
        }

        public ChartSeriesCollection Series { get; }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        internal void OnSelectionChanged(int selectedDataPointIndex)
        {
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(new ChartSelectionEvent(selectedDataPointIndex)));
        }

        /// <summary>
        /// Makes the views of the data points of every series afresh.
        /// </summary>
        internal void Refresh()
        {
            RemoveAllViews();
            foreach (var series in Series)
            {
                foreach (var view in series.CreateDataPointViews(Context))
                {
                    AddView(view);
                }
            }
        }

        public class SelectionChangedEventArgs : EventArgs
        {
            internal SelectionChangedEventArgs(ChartSelectionEvent p1)
            {
                P1 = p1;
            }

            public ChartSelectionEvent P1 { get; }
        }
    }

    /// <summary>
    /// What a selection change is about: the data point now selected (-1: none).
    /// </summary>
    public class ChartSelectionEvent
    {
        internal ChartSelectionEvent(int selectedDataPointIndex)
        {
            SelectedDataPointIndex = selectedDataPointIndex;
        }

        public int SelectedDataPointIndex { get; }
    }
}
