/*
 * Contract with search text and a per-section, per-position item refresh.
 */
namespace InspectionAndroid.Interfaces
{
    public interface IReportChecklistActivity
    {
        string SearchText { get; set; }

        void NotifyItemChanged(int section, int position);
    }
}
