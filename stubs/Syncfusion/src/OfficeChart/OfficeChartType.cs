// Stand-in for Syncfusion.OfficeChart.OfficeChartType (Syncfusion.OfficeChart): the kind of chart.
// The stand-in draws pie charts, the one kind that the app makes.
namespace Syncfusion.OfficeChart
{
    public enum OfficeChartType
    {
        Pie
    }
}
