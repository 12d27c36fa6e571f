using System;
using System.Threading;

namespace Android.Framework.Core.Application
{
    /// <summary>
    /// Its a custom cancellationTokenSource used in
    /// <see cref="AppController"/>
    /// <see cref="UIActivity"/>
    /// <see cref="UIContainerActivity"/>
    /// </summary>
    internal class AppCancellationTokenSource : CancellationTokenSource
    {
        /// <summary>
        /// Carries extra data with the token so a cancelled delay can hand a value back to the
        /// waiter.
        /// </summary>
        internal String Id { set; get; }
        internal Int32 Code { set; get; }
        internal Object Instance { set; get; }
        internal AppCancellationTokenSource() : base()
        { }

        internal AppCancellationTokenSource(TimeSpan delay) : base(delay)
        { }

        /// <summary>
        /// Cancels itself after the delay, which is how timed waits end without an explicit Cancel.
        /// </summary>
        internal AppCancellationTokenSource(Int32 millisecondsDelay) : base(millisecondsDelay)
        { }
    }
}
