/*
 * Contract with a read-only expand-all flag and per-module search text.
 */
namespace InspectionAndroid.Interfaces
{
    public interface IReportChecklistOverviewActivity
    {
        bool IsExpandAll { get; }

        void SetSearchText(int module, string text);
    }
}
