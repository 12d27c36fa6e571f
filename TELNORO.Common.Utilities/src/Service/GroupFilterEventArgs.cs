namespace TELNORO.Common.Utilities.Service
{
    /// <summary>
    /// The grouped variant: Key names the group the constraint was invoked for.
    /// </summary>
    public class GroupFilterEventArgs<TKey> : DataFilterEventArgs
    {
        public TKey Key { get; }

        public GroupFilterEventArgs(TKey key, object constraint) : base(constraint)
        {
            Key = key;
        }

        public GroupFilterEventArgs(TKey key, object constraint, object result) : base(constraint, result)
        {
            Key = key;
        }
    }
}
