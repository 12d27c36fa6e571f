/*
 * Contract for an activity that exposes a settable report title.
 */
namespace InspectionAndroid.Interfaces
{
    public interface IFindingDetailActivity
    {
        string ReportTitle { get; set; }
    }
}
