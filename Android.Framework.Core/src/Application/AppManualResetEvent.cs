using System;
using System.Threading;

namespace Android.Framework.Core.Application
{
    /// <summary>
    /// One-shot wait that passes a value from Set to the waiting thread.
    /// </summary>
    internal class AppManualResetEvent : IDisposable
    {
        private ManualResetEvent _ResetEvent;

        internal ManualResetEvent ResetEvent => _ResetEvent;

        /// <summary>
        /// The value of <see cref="Result"/> object instance
        /// </summary>
        internal Object Instance { set; get; }

        internal AppManualResetEvent()
        {
            _ResetEvent = new ManualResetEvent(false);
        }
        
        /// <summary>
        /// To invoke the <see cref="Result"/> pending result
        /// </summary>
        internal void Set(Object instance)
        {
            // Instance is stored before signalling, so a waiter woken by Set sees it.
            Instance = instance;
            _ResetEvent.Set();
        }

        public void Dispose()
        {
            // After Dispose, ResetEvent is null, and Set then throws.
            _ResetEvent?.Close();
            _ResetEvent = null;
            Instance = null;
        }
    }
}
