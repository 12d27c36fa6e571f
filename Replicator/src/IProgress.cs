/*
 * Progress sink that takes a status, a message and a numeric progress value, each alone or
 * combined in one call.
 */
namespace Replicator
{
    public interface IProgress
    {
        void SetStatus(string status);
        void SetMessage(string message);
        void SetProgress(double progress);
        void Set(string status, string message);
        void Set(string status, string message, double progress);
    }
}
