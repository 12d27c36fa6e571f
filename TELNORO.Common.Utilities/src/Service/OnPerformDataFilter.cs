/*
 * Filter callback that takes a sender and DataFilterEventArgs and returns any object.
 */
namespace TELNORO.Common.Utilities.Service
{
    public delegate object OnPerformFilter(object sender, DataFilterEventArgs e);
}
