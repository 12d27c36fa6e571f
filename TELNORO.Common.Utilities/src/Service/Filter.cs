using System;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;

namespace TELNORO.Common.Utilities.Service
{
    /// <summary>
    /// The non-grouped variant of GroupFilter: one run at a time, and only the latest request
    /// waits for the next run.
    /// </summary>
    public class Filter : IDisposable
    {
        private SynchronizationContext _CurrentContext;

        private TaskStatus? _TaskStatus = null;

        private Timer _Timer;

        private object _TimerConstraint = null;

        private bool _HasConstraint;

        private object _Constraint = null;

        private object _LastConstraint = null;

        private bool _IsDisposed;

        public event OnPerformFilter OnPerformFilter;

        public event EventHandler<DataFilterEventArgs> OnPublishResult;

        public SynchronizationContext CurrentContext => _CurrentContext;

        public object LastConstraint => _LastConstraint;

        public Filter(double interval)
        {
            Initial();
            _Timer.Interval = interval;
        }

        ~Filter()
        {
            Dispose(false);
        }

        private void Initial()
        {
            _CurrentContext = SynchronizationContext.Current;

            // The instance must be created on a thread that has a SynchronizationContext.
            if (_CurrentContext == null)
                throw new NullReferenceException($"{typeof(Filter).FullName}.CurrentContext not set to an instance of an object.");

            _TaskStatus = null;

            _Timer = new Timer();
            _Timer.Elapsed += Timer_Elapsed;
        }

        public virtual void InvokeFilter(object constraint)
        {
            // A request still waiting for the timer is dropped: this one is later and wins.
            _Timer.Stop();

            _HasConstraint = true;
            _Constraint = constraint;

            TaskAssign();
        }

        public virtual void InvokeFilterWithInterval(object constraint)
        {
            // Restarting the timer resets the quiet period on every call, so only the last
            // constraint of a burst is filtered.
            _Timer.Stop();

            _TimerConstraint = constraint;
            _Timer.Start();
        }

        protected virtual void TaskAssign()
        {
            // A new run starts only when none has run yet or the last one finished. Otherwise the
            // request waits, replacing any older waiting one, and OnTaskCompleted picks it up.
            if (!(!_TaskStatus.HasValue || _TaskStatus == TaskStatus.RanToCompletion) || !_HasConstraint)
                return;

            _TaskStatus = TaskStatus.Created;

            object _constraint = _Constraint;

            _HasConstraint = false;
            _Constraint = null;

            OnTaskExecution(_constraint);
        }

        protected virtual async void OnTaskExecution(object constraint)
        {
            _TaskStatus = TaskStatus.Running;

            // The filter runs on the thread pool. The await then resumes on the captured context,
            // so the result is published there.
            object _result;
            try
            {
                _result = await Task.Run(() => OnPerformFilter?.Invoke(this, new DataFilterEventArgs(constraint)));
            }
            catch (System.Exception)
            {
                // A failed run publishes nothing, and the request that is waiting still runs.
                _TaskStatus = TaskStatus.RanToCompletion;
                TaskAssign();
                return;
            }

            OnTaskCompleted(constraint, _result);
        }

        protected void OnTaskCompleted(object constraint, object result)
        {
            _TaskStatus = TaskStatus.RanToCompletion;

            OnPublishResult?.Invoke(this, new DataFilterEventArgs(_LastConstraint = constraint, result));

            TaskAssign();
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _Timer.Stop();

            // Elapsed fires on a thread-pool thread. Send moves the request onto the captured
            // context.
            CurrentContext?.Send(x => InvokeFilter(_TimerConstraint), null);
        }

        #region Dispose

        /// <summary>
        /// The subclass release resources
        /// </summary>
        protected virtual void OnSafeDispose()
        {

        }

        /// <summary>
        /// The subclass release resources
        /// </summary>
        protected virtual void OnDispose()
        {
            _Timer?.Dispose();
        }

        private void Dispose(bool disposing)
        {
            if (_IsDisposed)
                return;

            _IsDisposed = true;

            // OnSafeDispose runs only from Dispose(), never from the finalizer.
            if (disposing)
                OnSafeDispose();

            OnDispose();
        }

        /// <summary>
        /// Release resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
