/*
 * Runs caller-supplied work inside try/catch blocks so that any exception is swallowed and
 * reported instead of propagating, and value-returning forms hand back a caller-chosen default. On
 * failure, a per-call catch_handler runs first (and is awaited when it returns a Task); then the
 * shared CatchHandler delegate is invoked dynamically with whatever e.ObjArray(args) builds from
 * the exception and the extra args. Synchronous, async and thread-pool (Task.Run) forms exist, and
 * the wrappers in the Task sections only delegate to the matching ExceptionAsync or
 * InnerExceptionAsync method. The InnerException family reports what InnerException.ErrorOccured
 * builds from data?.Value and the caught exception, instead of the raw exception.
 */
using System;
using System.Threading.Tasks;
using TELNORO.Common.Utilities.Exception;
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Common.Utilities.Service
{
    public class ExceptionHandler
    {
        /// <summary>
        /// Shared reporter used by every method on failure; it is called through DynamicInvoke, so
        /// its parameter list must match what ObjArray produces, or DynamicInvoke throws from
        /// inside the catch block and that exception reaches the caller. Exceptions thrown by the
        /// handler itself come back wrapped in TargetInvocationException. When null, failures are
        /// silently dropped.
        /// </summary>
        public Delegate CatchHandler { get; set; } = null;

        public ExceptionHandler() { }
        /// <summary>
        /// Lets the shared reporter be fixed at construction; the property stays settable, so the
        /// reporter can be swapped between calls.
        /// </summary>
        public ExceptionHandler(Delegate catch_handler) => CatchHandler = catch_handler;

        /// <summary>
        /// Catches every exception type, including cancellation, so the caller cannot tell success
        /// from failure unless CatchHandler records it.
        /// </summary>
        public void Exception(Action action, params Object[] args)
        {
            try
            {
                action();
            }
            catch (System.Exception e)
            {
                // The args array is not used by the wrapped action; it only travels to the
                // reporter as context next to the exception.
                CatchHandler?.DynamicInvoke(e.ObjArray(args));
            }
        }

        /// <summary>
        /// catch_handler runs before CatchHandler; if catch_handler throws, CatchHandler is skipped
        /// and that new exception propagates to the caller.
        /// </summary>
        public void Exception(Action action, Action<System.Exception> catch_handler, params Object[] args)
        {
            try
            {
                action();
            }
            catch (System.Exception e)
            {
                catch_handler?.Invoke(e);
                CatchHandler?.DynamicInvoke(e.ObjArray(args));
            }
        }

        /// <summary>
        /// Returns action's result, or default_val on any exception; for example, wrapping
        /// int.Parse("x") with default_val -1 reports the FormatException and returns -1.
        /// </summary>
        public TSource Exception<TSource>(Func<TSource> action, TSource default_val, params Object[] args)
        {
            try
            {
               return action();
            }
            catch (System.Exception e)
            {
                CatchHandler?.DynamicInvoke(e.ObjArray(args));
                // Returned only after CatchHandler completes, so a throwing reporter means no
                // default is returned at all.
                return default_val;
            }
        }

        /// <summary>
        /// Same as the overload above, with catch_handler called ahead of the shared reporter.
        /// </summary>
        public TSource Exception<TSource>(Func<TSource> action, Action<System.Exception> catch_handler, TSource default_val, params Object[] args)
        {
            try
            {
               return action();
            }
            catch (System.Exception e)
            {
                catch_handler?.Invoke(e);
                CatchHandler?.DynamicInvoke(e.ObjArray(args));
                return default_val;
            }
        }

        /// <summary>
        /// action() is invoked inside the try, so an exception thrown synchronously before the
        /// returned task's first await is caught the same way as one raised while awaiting.
        /// </summary>
        public async Task ExceptionAsync(Func<Task> action, params Object[] args)
        {
            try
            {
                // Awaiting rethrows the first stored exception, not an AggregateException, so the
                // reporter sees the original exception type.
                await action();
            }
            catch (System.Exception e)
            {
                CatchHandler?.DynamicInvoke(e.ObjArray(args));
            }
        }

        /// <summary>
        /// The synchronous catch_handler is invoked inline; anything async it starts is not awaited
        /// before CatchHandler runs.
        /// </summary>
        public async Task ExceptionAsync(Func<Task> action, Action<System.Exception> catch_handler, params Object[] args)
        {
            try
            {
                await action();
            }
            catch (System.Exception e)
            {
                catch_handler?.Invoke(e);
                CatchHandler?.DynamicInvoke(e.ObjArray(args));
            }
        }

        /// <summary>
        /// catch_handler is awaited to completion before the shared reporter runs, so its
        /// asynchronous work finishes first.
        /// </summary>
        public async Task ExceptionAsync(Func<Task> action, Func<System.Exception, Task> catch_handler, params Object[] args)
        {
            try
            {
                await action();
            }
            catch (System.Exception e)
            {
                // A null catch_handler is skipped; if the awaited catch_handler faults,
                // CatchHandler is not reached and the fault propagates.
                if (catch_handler != null) await catch_handler(e);
                CatchHandler?.DynamicInvoke(e.ObjArray(args));
            }
        }

        /// <summary>
        /// Async counterpart of the value-returning Exception: the returned task completes with
        /// default_val instead of faulting.
        /// </summary>
        public async Task<TSource> ExceptionAsync<TSource>(Func<Task<TSource>> action, TSource default_val, params Object[] args)
        {
            try
            {
                return await action();
            }
            catch (System.Exception ex)
            {
                CatchHandler?.DynamicInvoke(ex.ObjArray(args));
                return default_val;
            }
        }

        /// <summary>
        /// catch_handler runs and returns before the shared reporter runs and default_val is
        /// returned.
        /// </summary>
        public async Task<TSource> ExceptionAsync<TSource>(Func<Task<TSource>> action, Action<System.Exception> catch_handler, TSource default_val, params Object[] args)
        {
            try
            {
                return await action();
            }
            catch (System.Exception ex)
            {
                catch_handler?.Invoke(ex);
                CatchHandler?.DynamicInvoke(ex.ObjArray(args));
                return default_val;
            }
        }

        /// <summary>
        /// Both the awaited catch_handler and CatchHandler complete before default_val becomes the
        /// task's result.
        /// </summary>
        public async Task<TSource> ExceptionAsync<TSource>(Func<Task<TSource>> action, Func<System.Exception, Task> catch_handler, TSource default_val, params Object[] args)
        {
            try
            {
                return await action();
            }
            catch (System.Exception ex)
            {
                if (catch_handler != null) await catch_handler(ex);
                CatchHandler?.DynamicInvoke(ex.ObjArray(args));
                return default_val;
            }
        }

        //  Task

        public async Task ExceptionTaskAsync(Action action, params Object[] args) { await ExceptionAsync(async () => { await Task.Run(action); }, args); }
        /// <summary>
        /// Each wrapper in this group starts action on the thread pool with Task.Run, so even fully
        /// synchronous work runs off the caller's thread, and an exception from it surfaces through
        /// the awaited task into ExceptionAsync's catch.
        /// </summary>
        public async Task ExceptionTaskAsync(Action action, Action<System.Exception> catch_handler, params Object[] args) { await ExceptionAsync(async () => { await Task.Run(action); }, catch_handler, args); }
        public async Task ExceptionTaskAsync(Action action, Func<System.Exception, Task> catch_handler, params Object[] args) { await ExceptionAsync(async () => { await Task.Run(action); }, catch_handler, args); }
        /// <summary>
        /// For Func&lt;Task&gt;, Task.Run unwraps the inner task, so the wrapper completes only
        /// when the async work itself has finished.
        /// </summary>
        public async Task ExceptionTaskAsync(Func<Task> action, params Object[] args) { await ExceptionAsync(async () => { await Task.Run(action); }, args); }
        public async Task ExceptionTaskAsync(Func<Task> action, Action<System.Exception> catch_handler, params Object[] args) { await ExceptionAsync(async () => { await Task.Run(action); }, catch_handler, args); }
        public async Task ExceptionTaskAsync(Func<Task> action, Func<System.Exception, Task> catch_handler, params Object[] args) { await ExceptionAsync(async () => { await Task.Run(action); }, catch_handler, args); }

        /// <summary>
        /// Value-returning variants: Task.Run's result flows back through ExceptionAsync, which
        /// substitutes default_val on failure.
        /// </summary>
        public async Task<TSource> ExceptionTaskAsync<TSource>(Func<TSource> action, TSource default_val, params Object[] args) { return await ExceptionAsync(async () => { return await Task.Run(action); }, default_val, args); }
        public async Task<TSource> ExceptionTaskAsync<TSource>(Func<TSource> action, Action<System.Exception> catch_handler, TSource default_val, params Object[] args) { return await ExceptionAsync(async () => { return await Task.Run(action); }, catch_handler, default_val, args); }
        public async Task<TSource> ExceptionTaskAsync<TSource>(Func<TSource> action, Func<System.Exception, Task> catch_handler, TSource default_val, params Object[] args) { return await ExceptionAsync(async () => { return await Task.Run(action); }, catch_handler, default_val, args); }
        /// <summary>
        /// Task.Run unwraps Task&lt;TSource&gt; here, so the thread-pool hop returns the inner
        /// value, not a nested task.
        /// </summary>
        public async Task<TSource> ExceptionTaskAsync<TSource>(Func<Task<TSource>> action, TSource default_val, params Object[] args) { return await ExceptionAsync(async () => { return await Task.Run(action); }, default_val, args); }
        public async Task<TSource> ExceptionTaskAsync<TSource>(Func<Task<TSource>> action, Action<System.Exception> catch_handler, TSource default_val, params Object[] args) { return await ExceptionAsync(async () => { return await Task.Run(action); }, catch_handler, default_val, args); }
        public async Task<TSource> ExceptionTaskAsync<TSource>(Func<Task<TSource>> action, Func<System.Exception, Task> catch_handler, TSource default_val, params Object[] args) { return await ExceptionAsync(async () => { return await Task.Run(action); }, catch_handler, default_val, args); }

        /********************    Inner Exception    ***********************/

        public void InnerException(Action action, InnerData data, params Object[] args)
        {
            // The failure is reported through InnerException.ErrorOccured, given data?.Value (null
            // when data is null) and the caught exception, rather than as the raw exception.
            try
            {
                action();
            }
            catch (System.Exception e)
            {
                CatchHandler?.DynamicInvoke(TELNORO.Common.Utilities.Exception.InnerException.ErrorOccured(data?.Value, e).ObjArray(args));
            }
        }

        public void InnerException(Action action, Action<System.Exception> catch_handler, InnerData data, params Object[] args)
        {
            try
            {
                action();
            }
            catch (System.Exception e)
            {
                // The per-call handler still receives the original exception; only the shared
                // reporter gets the ErrorOccured result.
                catch_handler?.Invoke(e);
                CatchHandler?.DynamicInvoke(TELNORO.Common.Utilities.Exception.InnerException.ErrorOccured(data?.Value, e).ObjArray(args));
            }
        }

        /// <summary>
        /// An overload of Exception, not InnerException: an InnerData argument in this position
        /// binds to data, because InnerData converts to InnerData better than to Object.
        /// </summary>
        public TSource Exception<TSource>(Func<TSource> action, TSource default_val, InnerData data, params Object[] args)
        {
            try
            {
                return action();
            }
            catch (System.Exception e)
            {
                CatchHandler?.DynamicInvoke(TELNORO.Common.Utilities.Exception.InnerException.ErrorOccured(data?.Value, e).ObjArray(args));
                // Reached only when both ErrorOccured and the reporter return normally; a throw in
                // either propagates instead.
                return default_val;
            }
        }

        /// <summary>
        /// catch_handler sees the raw exception first, then the reporter gets the ErrorOccured
        /// result, then default_val is returned.
        /// </summary>
        public TSource Exception<TSource>(Func<TSource> action, Action<System.Exception> catch_handler, TSource default_val, InnerData data, params Object[] args)
        {
            try
            {
                return action();
            }
            catch (System.Exception e)
            {
                catch_handler?.Invoke(e);
                CatchHandler?.DynamicInvoke(TELNORO.Common.Utilities.Exception.InnerException.ErrorOccured(data?.Value, e).ObjArray(args));
                return default_val;
            }
        }

        /// <summary>
        /// Async form; exceptions thrown synchronously by action() and those raised on await are
        /// handled alike.
        /// </summary>
        public async Task InnerExceptionAsync(Func<Task> action, InnerData data, params Object[] args)
        {
            try
            {
                await action();
            }
            catch (System.Exception e)
            {
                CatchHandler?.DynamicInvoke(TELNORO.Common.Utilities.Exception.InnerException.ErrorOccured(data?.Value, e).ObjArray(args));
            }
        }

        /// <summary>
        /// The synchronous catch_handler runs inline before the ErrorOccured result is reported.
        /// </summary>
        public async Task InnerExceptionAsync(Func<Task> action, Action<System.Exception> catch_handler, InnerData data, params Object[] args)
        {
            try
            {
                await action();
            }
            catch (System.Exception e)
            {
                catch_handler?.Invoke(e);
                CatchHandler?.DynamicInvoke(TELNORO.Common.Utilities.Exception.InnerException.ErrorOccured(data?.Value, e).ObjArray(args));
            }
        }

        /// <summary>
        /// catch_handler is awaited to completion before ErrorOccured and CatchHandler run.
        /// </summary>
        public async Task InnerExceptionAsync(Func<Task> action, Func<System.Exception, Task> catch_handler, InnerData data, params Object[] args)
        {
            try
            {
                await action();
            }
            catch (System.Exception e)
            {
                if (catch_handler != null) await catch_handler(e);
                CatchHandler?.DynamicInvoke(TELNORO.Common.Utilities.Exception.InnerException.ErrorOccured(data?.Value, e).ObjArray(args));
            }
        }

        /// <summary>
        /// The returned task completes with default_val on failure rather than faulting.
        /// </summary>
        public async Task<TSource> InnerExceptionAsync<TSource>(Func<Task<TSource>> action, TSource default_val, InnerData data, params Object[] args)
        {
            try
            {
                return await action();
            }
            catch (System.Exception ex)
            {
                CatchHandler?.DynamicInvoke(TELNORO.Common.Utilities.Exception.InnerException.ErrorOccured(data?.Value, ex).ObjArray(args));
                return default_val;
            }
        }

        /// <summary>
        /// Order on failure: catch_handler with the raw exception, then CatchHandler with the
        /// ErrorOccured result, then default_val.
        /// </summary>
        public async Task<TSource> InnerExceptionAsync<TSource>(Func<Task<TSource>> action, Action<System.Exception> catch_handler, TSource default_val, InnerData data, params Object[] args)
        {
            try
            {
                return await action();
            }
            catch (System.Exception ex)
            {
                catch_handler?.Invoke(ex);
                CatchHandler?.DynamicInvoke(TELNORO.Common.Utilities.Exception.InnerException.ErrorOccured(data?.Value, ex).ObjArray(args));
                return default_val;
            }
        }

        /// <summary>
        /// Same order as above, except that catch_handler is awaited before the shared reporter
        /// runs.
        /// </summary>
        public async Task<TSource> InnerExceptionAsync<TSource>(Func<Task<TSource>> action, Func<System.Exception, Task> catch_handler, TSource default_val, InnerData data, params Object[] args)
        {
            try
            {
                return await action();
            }
            catch (System.Exception ex)
            {
                if (catch_handler != null) await catch_handler(ex);
                CatchHandler?.DynamicInvoke(TELNORO.Common.Utilities.Exception.InnerException.ErrorOccured(data?.Value, ex).ObjArray(args));
                return default_val;
            }
        }

        //  InnerException Task

        public async Task InnerExceptionTaskAsync(Action action, InnerData data, params Object[] args) { await InnerExceptionAsync(async () => { await Task.Run(action); }, data, args); }
        /// <summary>
        /// Each wrapper in this group pushes action onto the thread pool via Task.Run and relies on
        /// InnerExceptionAsync for catching, reporting and data.
        /// </summary>
        public async Task InnerExceptionTaskAsync(Action action, Action<System.Exception> catch_handler, InnerData data, params Object[] args) { await InnerExceptionAsync(async () => { await Task.Run(action); }, catch_handler, data, args); }
        public async Task InnerExceptionTaskAsync(Action action, Func<System.Exception, Task> catch_handler, InnerData data, params Object[] args) { await InnerExceptionAsync(async () => { await Task.Run(action); }, catch_handler, data, args); }
        public async Task InnerExceptionTaskAsync(Func<Task> action, InnerData data, params Object[] args) { await InnerExceptionAsync(async () => { await Task.Run(action); }, data, args); }
        public async Task InnerExceptionTaskAsync(Func<Task> action, Action<System.Exception> catch_handler, InnerData data, params Object[] args) { await InnerExceptionAsync(async () => { await Task.Run(action); }, catch_handler, data, args); }
        public async Task InnerExceptionTaskAsync(Func<Task> action, Func<System.Exception, Task> catch_handler, InnerData data, params Object[] args) { await InnerExceptionAsync(async () => { await Task.Run(action); }, catch_handler, data, args); }

        /// <summary>
        /// Value-returning thread-pool wrappers; a failure in action yields default_val after the
        /// matching InnerExceptionAsync overload has reported it.
        /// </summary>
        public async Task<TSource> InnerExceptionTaskAsync<TSource>(Func<TSource> action, TSource default_val, InnerData data, params Object[] args) { return await InnerExceptionAsync(async () => { return await Task.Run(action); }, default_val, data, args); }
        public async Task<TSource> InnerExceptionTaskAsync<TSource>(Func<TSource> action, Action<System.Exception> catch_handler, TSource default_val, InnerData data, params Object[] args) { return await InnerExceptionAsync(async () => { return await Task.Run(action); }, catch_handler, default_val, data, args); }
        public async Task<TSource> InnerExceptionTaskAsync<TSource>(Func<TSource> action, Func<System.Exception, Task> catch_handler, TSource default_val, InnerData data, params Object[] args) { return await InnerExceptionAsync(async () => { return await Task.Run(action); }, catch_handler, default_val, data, args); }
        public async Task<TSource> InnerExceptionTaskAsync<TSource>(Func<Task<TSource>> action, TSource default_val, InnerData data, params Object[] args) { return await InnerExceptionAsync(async () => { return await Task.Run(action); }, default_val, data, args); }
        public async Task<TSource> InnerExceptionTaskAsync<TSource>(Func<Task<TSource>> action, Action<System.Exception> catch_handler, TSource default_val, InnerData data, params Object[] args) { return await InnerExceptionAsync(async () => { return await Task.Run(action); }, catch_handler, default_val, data, args); }
        /// <summary>
        /// Task.Run unwraps the Task&lt;TSource&gt;, and the async catch_handler is awaited inside
        /// InnerExceptionAsync before the shared reporter runs.
        /// </summary>
        public async Task<TSource> InnerExceptionTaskAsync<TSource>(Func<Task<TSource>> action, Func<System.Exception, Task> catch_handler, TSource default_val, InnerData data, params Object[] args) { return await InnerExceptionAsync(async () => { return await Task.Run(action); }, catch_handler, default_val, data, args); }
    }
}
