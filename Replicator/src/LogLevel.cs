/*
 * Severity levels in declaration order from Trace to Critical, with None last.
 */
namespace Replicator
{
    public enum LogLevel
    {
        Trace,
        Debug,
        Information,
        Success,
        Warning,
        Error,
        Critical,
        None
    }
}
