/*
 * Awaiting helpers that end quietly on cancellation instead of throwing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TELNORO.Common.Utilities.Extension
{
    public static class UtilTask
    {
        /// <summary>
        /// HasExceptionAsync swallows the cancellation exception, so this returns normally whether
        /// the delay ran out or was cancelled.
        /// </summary>
        public static async Task Delay(int millis, CancellationToken token)
            => await UtilException.HasExceptionAsync(
                        async () => await Task.Delay(millis, token));

        /// <summary>
        /// Completes only once the token is cancelled; a token that can never be cancelled makes it
        /// wait forever.
        /// </summary>
        public static async Task WaitAsync(this CancellationToken token)
        {
            try
            {
                // Trick, Use infinite timeout delay to prevent thread alive.
                await Task.Delay(Timeout.Infinite, token);
            }
            catch
            {

            }
        }
    }
}
