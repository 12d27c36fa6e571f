/*
 * Generic filter callback whose arguments are GroupFilterEventArgs keyed by TKey.
 */
namespace TELNORO.Common.Utilities.Service
{
    public delegate object OnPerformFilter<TKey>(object sender, GroupFilterEventArgs<TKey> e);
}
