/*
 * Logging source that exposes its Source name and writes leveled messages.
 */
namespace Replicator
{
    public interface ILogger
    {
		string Source { get; }

		void LogMessage (LogLevel level, string message);
    }
}
