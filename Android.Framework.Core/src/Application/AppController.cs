using Android.App;
using Android.Content;
using Android.Framework.Core.Exception;
using Android.Framework.Core.UIKit;
using System;
using System.Collections.Generic;

namespace Android.Framework.Core.Application
{
    /// <summary>
    /// Base page controller: holds one activity, links to presenting and presented controllers, and
    /// receives lifecycle hooks.
    /// </summary>
    public class AppController : IDisposable
    {
        /// <summary>
        /// Occurs when the view has been presented
        /// </summary>
        public event EventHandler OnViewPresented;

        /// <summary>
        /// Occurs when the view has been dismissed
        /// </summary>
        public event EventHandler OnViewDismissed;

        /// <summary>
        /// Gets the current activity
        /// </summary>
        public Activity MainActivity => (IUIActivity?.HasContext ?? false) ? Activity : IUIActivity?.Activity;

        /// <summary>
        /// Activity
        /// </summary>
        public Activity Activity { get; }

        /// <summary>
        /// Returns the activity as <see cref="IUIActivity"/>
        /// </summary>
        public IUIActivity IUIActivity => Activity as IUIActivity;

        /// <summary>
        /// If activity you instantiated is an <see cref="UIActivity"/>
        /// this property will not be null
        /// </summary>
        public UIActivity UIActivity => Activity as UIActivity;

        /// <summary>
        /// Presenting AppController
        /// </summary>
        public AppController PresentingAppController { get; }

        /// <summary>
        /// Presented AppController
        /// </summary>
        public AppController PresentedAppController { get; }

        /// <summary>
        /// Gets the parent activity
        /// </summary>
        public Activity PresentingActivity => PresentingAppController?.MainActivity;

        public IUIActivity IUIPresentingActivity => PresentingActivity as IUIActivity;

        /// <summary>
        /// Gets the presented activity
        /// </summary>
        public Activity PresentedActivity => PresentedAppController?.MainActivity;

        public IUIActivity IUIPresentedActivity => PresentedActivity as IUIActivity;

        /// <summary>
        /// Checks if the controller is loaded or not
        /// </summary>
        public Boolean IsControllerLoaded { get; }

        /// <summary>
        /// Gets the created date
        /// </summary>
        public DateTime Created { get; } = DateTime.Now;

        /// <summary>
        /// Gets unique identifier
        /// </summary>
        public String AppControllerId { get; } = Guid.NewGuid().ToString();

        /// <summary>
        /// Cachable Object
        /// </summary>
        internal Dictionary<String, Object> Cache { get; } = new Dictionary<String, Object>();

        /// <summary>
        /// The finalizer passes false, so only OnDispose runs; managed objects may already be
        /// collected.
        /// </summary>
        ~AppController()
        {
            Dispose(false);
        }

        /// <summary>
        /// Does nothing when there is no MainActivity.
        /// </summary>
        public void RunOnUiThread(Action action) => MainActivity?.RunOnUiThread(action);

        public void ToastShowShort(String message) => RunOnUiThread(() => Android.Widget.Toast.MakeText(MainActivity, message, Android.Widget.ToastLength.Short).Show());

        public void ToastShowLong(String message) => RunOnUiThread(() => Android.Widget.Toast.MakeText(MainActivity, message, Android.Widget.ToastLength.Long).Show());

        internal protected virtual void ControllerLoaded() { }

        /// <summary>
        /// Called after the controller has finish loading the presented UIActivity
        /// </summary>
        /// <param name="bundle"> Stored bundle</param>
		internal protected virtual void ViewCreate(Android.OS.Bundle bundle) { }

        /// <summary>
        /// Called after the controller has finish presenting the UIActivitu to the user
        /// </summary>
		internal protected virtual void ViewPresented() { }


        internal protected virtual void ViewStart() { }

        internal protected virtual void ViewResume() { }

        internal protected virtual void ViewPause() { }

        internal protected virtual void ViewStop() { }

        internal protected virtual void ViewRestart() { }

        internal protected virtual void ViewDestroy() { }

        internal protected virtual void ViewReset() { }

        /// <summary>
        /// Called after the controller has finish dismissing the presented UIActivity
        /// </summary>
		internal protected virtual void ViewDismissed() { }

        /// <summary>
        /// Occurs when activity result has been called
        /// </summary>
        /// <param name="request_code"><see cref="Android.App.Activity.OnActivityResult"/></param>
        /// <param name="result_code"><see cref="Android.App.Activity.OnActivityResult"/></param>
        /// <param name="data"><see cref="Android.App.Activity.OnActivityResult"/></param>
        internal protected virtual void OnActivityResult(Int32 request_code, [Android.Runtime.GeneratedEnum] Result result_code, Intent data) { }

        /// <summary>
        /// Runs only on an explicit Dispose, before OnDispose; managed members can still be used
        /// here.
        /// </summary>
        protected virtual void OnSafeDispose() { }

        /// <summary>
        /// Runs on both Dispose and finalization, so it must not touch other managed objects.
        /// </summary>
        protected virtual void OnDispose() { }

        private Boolean _IsDisposed;
        public Boolean IsDisposed => _IsDisposed;
        private void Dispose(Boolean disposing)
        {
            if (_IsDisposed)
                return;
            // Set first, so a second call, or the finalizer after Dispose, does nothing.
            _IsDisposed = true;
            if (disposing)
                OnSafeDispose();
            OnDispose();
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose has already run, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

    }
}
