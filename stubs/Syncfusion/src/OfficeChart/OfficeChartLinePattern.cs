// Stand-in for Syncfusion.OfficeChart.OfficeChartLinePattern (Syncfusion.OfficeChart): how a border
// line is drawn. A chart area border is solid until it is set to None.
namespace Syncfusion.OfficeChart
{
    public enum OfficeChartLinePattern
    {
        Solid,
        None
    }
}
