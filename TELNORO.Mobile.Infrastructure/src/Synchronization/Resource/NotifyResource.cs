/*
 * Wraps a callback as a Replicator resource; Notify forwards its arguments to it, and once Dispose
 * clears the callback, Notify does nothing.
 */
using System;

using Replicator;


namespace TELNORO.Mobile.Infrastructure.Synchronization.Resource
{
    public class NotifyResource : IResource
    {
        private Action<object[]> _Delegate;

        public Context Context { get; }

        public NotifyResource(Action<object[]> handler)
        {
            _Delegate = handler;
        }

        public void Notify(params object[] arguments)
        {
            _Delegate?.Invoke(arguments);
        }

        public void Dispose()
        {
            _Delegate = null;
        }
    }
}
