/*
 * Contract for a sync screen: status text, stage and task text with progress values, cancel and
 * error flags, and a Start method.
 */
namespace InspectionAndroid.Interfaces
{
    public interface ISynchronizeActivity
    {
        string StatusText { get; set; }

        string StageText { get; set; }

        double StageProgress { get; set; }

        string TaskText { get; set; }

        double TaskProgress { get; set; }

        bool HasCancel { get; set; }

        bool HasError { get; set; }

        void Start();
    }
}
