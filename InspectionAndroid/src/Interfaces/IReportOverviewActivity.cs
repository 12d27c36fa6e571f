/*
 * Contract adding a settable search text to the IReset contract.
 */
namespace InspectionAndroid.Interfaces
{
    public interface IReportOverviewActivity : IReset
    {
        string SearchText { get; set; }
    }
}
