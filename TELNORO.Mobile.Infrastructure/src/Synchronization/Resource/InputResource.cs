/*
 * Wraps an asynchronous callback as a Replicator resource; RequestInputAsync passes its arguments
 * straight to the callback and returns the callback's task.
 */
using System;

using Replicator;

using System.Threading.Tasks;

namespace TELNORO.Mobile.Infrastructure.Synchronization.Resource
{
    public class InputResource<TInput> : IResource
    {
        private Func<object[], Task<TInput>> _Delegate;

        public Context Context { get; }

        public InputResource(Func<object[], Task<TInput>> handler)
        {
            _Delegate = handler;
        }

        public Task<TInput> RequestInputAsync(params object[] arguments)
        {
            return _Delegate.Invoke(arguments);
        }

        public void Dispose()
        {
            // Clears the callback, so RequestInputAsync must not be called after Dispose.
            _Delegate = null;
        }
    }
}
