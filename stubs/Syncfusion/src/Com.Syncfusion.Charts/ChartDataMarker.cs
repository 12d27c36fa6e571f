// Stand-in for Com.Syncfusion.Charts.ChartDataMarker and LabelContent (Syncfusion SfChart for
// Xamarin.Android): whether a series shows a data label at each point, and what the label says: the
// y value (YValue, the default) or the point's share of the total (Percentage).
namespace Com.Syncfusion.Charts
{
    public class ChartDataMarker
    {
        public bool ShowLabel { get; set; }

        public LabelContent LabelContent { get; set; }
    }

    public enum LabelContent
    {
        YValue,
        Percentage,
    }
}
