/*
 * Callback that receives a logged message with its level and source.
 */
namespace Replicator
{
    public interface ILoggerListener
    {
        void LogNotify(LogLevel level, string source, string message);
    }
}
