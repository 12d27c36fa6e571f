/*
 * Contract for an activity that exposes a settable report title.
 */
namespace InspectionAndroid.Interfaces
{
    public interface IReportDetailActivity
    {
        string ReportTitle { get; set; }
    }
}
