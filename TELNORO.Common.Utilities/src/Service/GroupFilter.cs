/*
 * Runs filter requests one at a time and keeps only the newest waiting request for each key.
 * Requests enter the observable queue either at once or, after the timer's quiet period, from a
 * separate pending list. Every Add to the queue triggers TaskAssign, which starts a run only when
 * none is active. A run calls OnPerformFilter on the thread pool, then OnTaskCompleted publishes
 * the result and calls TaskAssign again to drain the queue. The instance must be built on a thread
 * that has a SynchronizationContext, since the timer hands pending requests back to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using TELNORO.Common.Utilities.Extension;
using Timer = System.Timers.Timer;

namespace TELNORO.Common.Utilities.Service
{
    public class GroupFilter<TKey> : IDisposable
    {
        private SynchronizationContext _CurrentContext;

        /// <summary>
        /// Null before the first run. Any value other than null or RanToCompletion means a run is
        /// active and blocks TaskAssign.
        /// </summary>
        private TaskStatus? _TaskStatus = null;

        private Timer _Timer;

        /// <summary>
        /// Requests waiting for the quiet period. GetTimerTasks moves them into _ConstraintList.
        /// </summary>
        private List<KeyValuePair<TKey, object>> _TimerConstraintList;

        /// <summary>
        /// Queue of requests ready to run. Add events drive TaskAssign, but removals do not.
        /// </summary>
        private ObservableCollection<KeyValuePair<TKey, object>> _ConstraintList;

        private object _LastConstraint = null;

        private bool _IsDisposed;

        public event OnPerformFilter<TKey> OnPerformFilter;

        public event EventHandler<GroupFilterEventArgs<TKey>> OnPublishResult;

        public SynchronizationContext CurrentContext => _CurrentContext;

        public object LastConstraint => _LastConstraint;

        public double Interval { get => _Timer.Interval; set => _Timer.Interval = value; }

        public object[] Constraints => _ConstraintList.Select(x => x.Value).ToArray();

        public GroupFilter()
        {
            Initial();
            _Timer.Interval = 500;
        }

        public GroupFilter(double interval)
        {
            Initial();
            _Timer.Interval = interval;
        }

        ~GroupFilter()
        {
            Dispose(false);
        }

        private void Initial()
        {
            _CurrentContext = SynchronizationContext.Current;

            // Construction fails on a thread with no SynchronizationContext, such as a plain
            // console thread.
            if (_CurrentContext == null)
                throw new NullReferenceException($"{typeof(Filter).FullName}.CurrentContext not set to an instance of an object.");

            _TaskStatus = null;
            _TimerConstraintList = new List<KeyValuePair<TKey, object>>();
            _ConstraintList = new ObservableCollection<KeyValuePair<TKey, object>>();
            _ConstraintList.CollectionChanged += TaskOrderList_CollectionChanged;

            _Timer = new Timer();
            _Timer.Elapsed += Timer_Elapsed;
        }

        public virtual void InvokeFilter(TKey key, object constraint)
        {
            _Timer.Stop();

            // Pending timed requests are flushed before this one, so they queue ahead of it and
            // are not added later by the timer.
            GetTimerTasks().ForEach(v => _ConstraintList.Add(v));

            _ConstraintList.Add(new KeyValuePair<TKey, object>(key, constraint));
        }

        public virtual void InvokeFilterWithInterval(TKey key, object constraint)
        {
            // Restarting on each call debounces the requests: the pending list is flushed only
            // once Interval ms pass with no new timed request.
            _Timer.Stop();

            _TimerConstraintList.Add(new KeyValuePair<TKey, object>(key, constraint));
            _Timer.Start();
        }

        public virtual void InvokeFilterWithInterval(TKey key, object constraint, double interval)
        {
            Interval = interval;
            InvokeFilterWithInterval(key, constraint);
        }

        protected virtual void TaskAssign()
        {
            // Returns while a run is Created or Running, or when the queue is empty.
            if (!(!_TaskStatus.HasValue || _TaskStatus == TaskStatus.RanToCompletion) || _ConstraintList.Count == 0)
                return;

            _TaskStatus = TaskStatus.Created;

            KeyValuePair<TKey, object> _constraint = _ConstraintList[0];

            // Groups follow the order in which keys first appear, so group 0 holds the front
            // item's key. [(A,1),(B,2),(A,3),(B,4)] runs (A,3), removes both A items and leaves
            // [(B,4)].
            List<List<KeyValuePair<TKey, object>>> _constraints = _ConstraintList.GroupBy(x => x.Key).Select(x => x.ToList()).ToList();

            _constraint = _constraints[0].Last();

            _constraints[0].ForEach(x => _ConstraintList.Remove(x));
            // Reverse().Skip(1) leaves out each other group's last item, so only the newest
            // request per key stays queued.
            _constraints.Skip(1).ForEach(x => x.AsEnumerable().Reverse().Skip(1).ForEach(v => _ConstraintList.Remove(v)));

            // The removals above raise no Add event, so TaskAssign is not re-entered before the
            // run starts.
            OnTaskExecution(_constraint.Key, _constraint.Value);
        }

        /// <summary>
        /// After the await, the method resumes on the caller's SynchronizationContext if there is
        /// one, so OnTaskCompleted and the next TaskAssign run there.
        /// </summary>
        protected virtual async void OnTaskExecution(TKey key, object constraint)
        {
            _TaskStatus = TaskStatus.Running;

            object _result;
            try
            {
                // With several subscribers only the last handler's return value is kept. With
                // none, the result is null.
                _result = await Task.Run(() => OnPerformFilter?.Invoke(this, new GroupFilterEventArgs<TKey>(key, constraint)));
            }
            catch (System.Exception)
            {
                // A failed run publishes nothing, and the requests that are waiting still run.
                _TaskStatus = TaskStatus.RanToCompletion;
                TaskAssign();
                return;
            }

            OnTaskCompleted(key, constraint, _result);
        }

        protected void OnTaskCompleted(TKey key, object constraint, object result)
        {
            _TaskStatus = TaskStatus.RanToCompletion;

            // _LastConstraint is assigned before the handlers run, so LastConstraint already
            // reports this constraint inside them.
            OnPublishResult?.Invoke(this, new GroupFilterEventArgs<TKey>(key, _LastConstraint = constraint, result));

            TaskAssign();
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _Timer.Stop();

            // Elapsed fires on a thread-pool thread. Send runs the flush synchronously on the
            // captured context, so the queue and the TaskAssign it triggers stay on that thread.
            CurrentContext?.Send(x => GetTimerTasks().ForEach(v => _ConstraintList.Add(v)), null);
        }

        private void TaskOrderList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
                TaskAssign();
        }

        private List<KeyValuePair<TKey, object>> GetTimerTasks()
        {
            List<KeyValuePair<TKey, object>> _tempList = _TimerConstraintList.ToList();

            // Removing exactly the copied count hands over this batch. Each key keeps its last
            // value in first-seen order: [(A,1),(B,2),(A,3)] gives [(A,3),(B,2)].
            _TimerConstraintList.RemoveRange(0, _tempList.Count);

            return _tempList.GroupBy(x => x.Key).Select(x => x.Last()).ToList();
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
            // The flag makes repeated calls do nothing. OnSafeDispose runs only through Dispose(),
            // while OnDispose also runs from the finalizer.
            if (_IsDisposed)
                return;

            _IsDisposed = true;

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
            // Cleanup has already run, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
