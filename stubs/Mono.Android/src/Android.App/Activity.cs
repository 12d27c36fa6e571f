// Stand-in for Android.App.Activity, Application and ActivityAttribute (Mono.Android). Activities
// are created and driven through their lifecycle by Android.App.DeviceHost, the activity manager
// of this machine; Finish, StartActivity(ForResult), RequestPermissions and MoveTaskToBack go there.
using System;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
	}

	/// <summary>The running app. Application.Context is the app-wide context, there from the start.</summary>
	public class Application : ContextWrapper
	{
		internal static Application Instance { get; } = new Application();
		static Application() => DeviceHost.MapAppFolders();
		public Application() { }
		protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public static Context Context => Instance;
	}

	public class Activity : ContextWrapper
	{
		internal enum LifeState { New, Created, Started, Resumed, Paused, Stopped, Destroyed }

		public Activity() { }
		protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>Set by the host when it starts the activity; null for an activity made by hand (e.g. a container's child).</summary>
		public Application Application { get; internal set; }
		public string Title { get; set; }
		public virtual Intent Intent { get; set; }
		public virtual ScreenOrientation RequestedOrientation { get; set; }
		public virtual IWindowManager WindowManager => Android.Views.WindowManager.Instance;
		public virtual bool IsChangingConfigurations { get; internal set; }
		public virtual bool IsDestroyed { get; internal set; }
		public virtual bool IsFinishing { get; internal set; }

		/// <summary>The focused view when it is in this activity's window.</summary>
		public virtual View CurrentFocus => View.Focused != null && View.Focused.Root == ContentView ? View.Focused : null;

		internal LifeState State { get; set; }
		internal View ContentView { get; private set; }
		internal IBinder WindowToken { get; } = new Binder();
		/// <summary>The view a touch from the host is aimed at.</summary>
		internal View TouchTarget { get; set; }
		internal Activity Caller { get; set; }
		internal int RequestCode { get; set; } = -1;
		internal Result ResultCode { get; private set; } = Result.Canceled;
		internal Intent ResultData { get; private set; }

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnRestart() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
		public virtual void OnConfigurationChanged(Configuration newConfig) { }

		internal void PerformCreate(Bundle bundle) { State = LifeState.Created; OnCreate(bundle); }
		internal void PerformStart() { State = LifeState.Started; OnStart(); }
		internal void PerformRestart() { OnRestart(); }
		internal void PerformResume() { State = LifeState.Resumed; OnResume(); }
		internal void PerformPause() { State = LifeState.Paused; OnPause(); }
		internal void PerformStop() { State = LifeState.Stopped; OnStop(); }
		internal void PerformDestroy() { State = LifeState.Destroyed; IsDestroyed = true; OnDestroy(); }
		internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

		/// <summary>The default finishes the activity.</summary>
		public virtual void OnBackPressed() => Finish();

		/// <summary>Gives the touch to the view the host aimed it at.</summary>
		public virtual bool DispatchTouchEvent(MotionEvent ev) => TouchTarget?.DispatchTouchEvent(ev) ?? false;

		public virtual void SetContentView(View view) => ContentView = view;

		public virtual void Finish() => DeviceHost.Current.Finish(this);
		public virtual bool MoveTaskToBack(bool nonRoot) => DeviceHost.Current.MoveTaskToBack(this, nonRoot);
		public virtual void OverridePendingTransition(int enterAnim, int exitAnim) { }
		public virtual void StartActivityForResult(Intent intent, int requestCode) => DeviceHost.Current.StartActivity(this, intent, requestCode);
		public void RequestPermissions(string[] permissions, int requestCode) => DeviceHost.Current.RequestPermissions(this, permissions, requestCode);
		public void SetResult(Result resultCode) => SetResult(resultCode, null);
		public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }

		/// <summary>Runs the action at once on the UI thread; from any other thread it is queued for the UI thread.</summary>
		public void RunOnUiThread(Action action)
		{
			if (Looper.IsMainThread) action();
			else Looper.MainLooper.Post(action);
		}
	}
}
