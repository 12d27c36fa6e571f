/*
 * Debounces text filtering on top of an Android Filter. InvokeFilterWithTimer stores the latest
 * constraint and restarts a timer, and when the timer fires, the base InvokeFilter runs with that
 * constraint. PerformFiltering then calls OnPerformFilterDelegate and passes its result straight
 * to OnPublishResult, on the filter's worker thread. SearchText and IsRunning expose the last
 * constraint and whether a filter pass is in progress.
 */
using Android.Framework.Core.EventArgs;
using Android.Widget;
using System.Timers;

namespace Android.Framework.Core.Application
{
    public class DataFilter : Android.Widget.Filter
    {
        private string _SearchText;
        private string _SearchTextForTimer;
        private bool _IsRunning;
        private readonly Timer _Timer;

        public event FilterOnPublishResultDelegate OnPublishResult;
        public FilterOnPerformFilterDelegate OnPerformFilterDelegate { get; set; }

        public string SearchText => _SearchText;
        public bool IsRunning => _IsRunning;

        public double Interval
        {
            set
            {
                _Timer.Interval = value;
            }
            get
            {
                return _Timer.Interval;
            }
        }

        public DataFilter()
        {
            _Timer = new Timer(500);
            _Timer.Elapsed += Timer_Elapsed;
        }

        public DataFilter(double interval)
        {
            _Timer = new Timer(interval);
            _Timer.Elapsed += Timer_Elapsed;
        }

        /// <summary>
        /// The timer keeps firing until stopped, so stopping it here turns each restart into a
        /// single filter run that uses the last recorded constraint.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            InvokeFilter(_SearchTextForTimer);
            _Timer.Stop();
        }

        /// <summary>
        /// Each call restarts the countdown, so calls that arrive within Interval collapse into one
        /// run. For example, three calls 200 ms apart with a 500 ms interval filter once, 500 ms
        /// after the last call.
        /// </summary>
        public void InvokeFilterWithTimer(string constraint)
        {
            _SearchTextForTimer = constraint;
            _Timer.Stop();
            _Timer.Start();
        }

        /// <summary>
        /// Results go out through OnPublishResult rather than the returned FilterResults, so
        /// returning null leaves PublishResults only disposal. An exception from the delegate or
        /// event is swallowed, and _IsRunning is still reset.
        /// </summary>
        protected override FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
        {
            try
            {
                _IsRunning = true;
                _SearchText = constraint?.ToString();
                OnPublishResult?.Invoke(constraint, OnPerformFilterDelegate?.Invoke(constraint));
                constraint?.Dispose();
            }
            catch
            {
                constraint?.Dispose();
            }

            _IsRunning = false;

            return null;
        }

        protected override void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results)
        {
            constraint?.Dispose();
            results?.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _Timer?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
