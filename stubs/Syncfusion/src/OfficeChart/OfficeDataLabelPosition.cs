// Stand-in for Syncfusion.OfficeChart.OfficeDataLabelPosition (Syncfusion.OfficeChart): where a data
// label sits. Inside puts a pie slice's label inside the slice.
namespace Syncfusion.OfficeChart
{
    public enum OfficeDataLabelPosition
    {
        Inside
    }
}
