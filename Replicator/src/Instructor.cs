/*
 * Abstract base for asynchronous work units that read a Context set from inside the assembly, with
 * a dispose pattern whose finalizer passes false and whose public Dispose passes true.
 */
using System;
using System.Threading.Tasks;

namespace Replicator
{
    public abstract class Instructor : IDisposable
    {
        internal Context _Context;

        protected Context Context => _Context;

        private bool _IsDisposed;
        public bool IsDisposed => _IsDisposed;

        public abstract Task ExecuteAsync();

        ~Instructor()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {

        }

        public virtual void Dispose()
        {
            _Context = null;
            // The assignment sets the disposed flag and also passes true as the disposing
            // argument.
            Dispose(_IsDisposed = true);
            GC.SuppressFinalize(this);
        }
    }
}
