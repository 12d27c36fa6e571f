/*
 * Contract for an activity that exposes a settable search text.
 */
namespace InspectionAndroid.Interfaces
{
    public interface IRestoreDatabaseActivity
    {
        string SearchText { get; set; }
    }
}
