// Stand-in for the Android device itself (not a Mono.Android type): the activity manager, the UI
// thread, the system services, the dialogs and toasts on the screen, and the settings of this
// machine's "device". Android.App.DeviceHost.Current is the one device of the process.
//
// Settings (environment variables):
//   ANDROID_FILES_DIR  the app's data folder (default: <system temp>/android-device/<package>); in it
//                      "files" (Context.FilesDir), "cache" (CacheDir), "shared_prefs" (SharedPreferences),
//                      "sdcard" (Environment.ExternalStorageDirectory, GetExternalFilesDir under it).
//   ANDROID_MANIFEST   the app's AndroidManifest.xml (default: AndroidManifest.xml or
//                      Properties/AndroidManifest.xml next to the running program); its package
//                      attribute is Context.PackageName ("app" when there is none), its
//                      android:versionName the package version ("1.0" when there is none).
//   ANDROID_RES_DIR    the app's resource folder (see Android.Content.Res.ResourceFiles).
//
// The UI thread: all UI work (activity lifecycle, touches, RunOnUiThread, Handler/View.Post,
// continuations of awaits made on the UI thread) goes through one queue, Looper.MainLooper. Nothing
// runs it by itself: RunUntilIdle runs it on the calling thread (which is the UI thread meanwhile)
// until the queue is empty and no background work has been seen for SettleTime, or MaxWait has
// passed. Every command (Start, Tap, Type, Back, ...) ends with RunUntilIdle, so a caller can read
// Screen() straight after.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.App
{
	public sealed partial class DeviceHost
	{
		static readonly Lazy<DeviceHost> _current = new Lazy<DeviceHost>(() => new DeviceHost());
		static readonly Lazy<XElement> _manifest = new Lazy<XElement>(LoadManifest);
		static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

		readonly object _pumpLock = new object();
		readonly object _stateLock = new object();
		readonly List<Activity> _stack = new List<Activity>();
		readonly List<object> _overlays = new List<object>();
		readonly List<string> _events = new List<string>();
		readonly List<string> _errors = new List<string>();
		readonly HashSet<string> _granted = new HashSet<string>();
		readonly Dictionary<string, Java.Lang.Object> _services;

		DeviceHost()
		{
			MapAppFolders();
			_services = new Dictionary<string, Java.Lang.Object>
			{
				[Context.ClipboardService] = new ClipboardManager(),
				[Context.InputMethodService] = new InputMethodManager(),
				[Context.PowerService] = new PowerManager(),
				[Context.VibratorService] = new Vibrator(),
			};
		}

		/// <summary>The device of this process.</summary>
		public static DeviceHost Current => _current.Value;

		// ---------------------------------------------------------------- settings

		/// <summary>The app's data folder: ANDROID_FILES_DIR, else &lt;system temp&gt;/android-device/&lt;package&gt;.</summary>
		public static string FilesRoot => System.Environment.GetEnvironmentVariable("ANDROID_FILES_DIR") is string dir && dir != ""
			? Path.GetFullPath(dir) : Path.Combine(_systemTemp, "android-device", PackageName);

		static readonly string _systemTemp = Path.GetTempPath();

		/// <summary>
		/// As on a device, the .NET folders of the app are its private folders: the personal and
		/// documents folders (HOME, XDG_DOCUMENTS_DIR) are "files", the temp path (TMPDIR) is "cache".
		/// </summary>
		internal static void MapAppFolders()
		{
			System.Environment.SetEnvironmentVariable("HOME", Folder("files"));
			System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Folder("files"));
			System.Environment.SetEnvironmentVariable("TMPDIR", Folder("cache"));
		}

		/// <summary>The package attribute of the app's manifest (see the top of this file); "app" when there is none.</summary>
		public static string PackageName => (string)_manifest.Value?.Attribute("package") ?? "app";

		/// <summary>The manifest's android:versionName; "1.0" when there is none.</summary>
		public static string VersionName => (string)_manifest.Value?.Attribute(AndroidNs + "versionName") ?? "1.0";

		/// <summary>A folder under FilesRoot, made when missing.</summary>
		internal static string Folder(string relative) => Directory.CreateDirectory(Path.Combine(FilesRoot, relative)).FullName;

		static XElement LoadManifest()
		{
			var candidates = new List<string>();
			if (System.Environment.GetEnvironmentVariable("ANDROID_MANIFEST") is string path && path != "") candidates.Add(path);
			foreach (var dir in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? "") }.Where(d => !string.IsNullOrEmpty(d)))
			{
				candidates.Add(Path.Combine(dir, "AndroidManifest.xml"));
				candidates.Add(Path.Combine(dir, "Properties", "AndroidManifest.xml"));
			}
			var file = candidates.FirstOrDefault(File.Exists);
			return file == null ? null : XDocument.Load(file).Root;
		}

		/// <summary>How long the UI queue and the thread pool must stay quiet before RunUntilIdle returns.</summary>
		public TimeSpan SettleTime { get; set; } = TimeSpan.FromMilliseconds(600);

		/// <summary>The longest RunUntilIdle waits for background work.</summary>
		public TimeSpan MaxWait { get; set; } = TimeSpan.FromSeconds(15);

		/// <summary>How long "longtap" holds down a view that handles touches itself (e.g. hold-to-record).</summary>
		public TimeSpan LongPressHold { get; set; } = TimeSpan.FromSeconds(3);

		// ---------------------------------------------------------------- state

		/// <summary>The activities of the app's task, bottom first; the last one is on top.</summary>
		public IReadOnlyList<Activity> Activities { get { lock (_stateLock) return _stack.ToList(); } }
		public Activity TopActivity { get { lock (_stateLock) return _stack.LastOrDefault(); } }
		/// <summary>Open dialogs and menus (Dialog, AlertDialog, PopupMenu, a spinner's list), bottom first.</summary>
		public IReadOnlyList<object> Overlays { get { lock (_stateLock) return _overlays.ToList(); } }
		/// <summary>The overlays in sight: one of an activity that another activity covers stays in its window, unseen, until it is on top again.</summary>
		internal IReadOnlyList<object> VisibleOverlays { get { lock (_stateLock) return _overlays.Where(o => !(OwnerOf(o) is Activity a && a != _stack.LastOrDefault() && _stack.Contains(a))).ToList(); } }
		/// <summary>What happened since the last command: toasts, copies, intents that left the app, errors.</summary>
		public IReadOnlyList<string> Events { get { lock (_stateLock) return _events.ToList(); } }
		/// <summary>Every exception the UI thread has thrown (as ToString), oldest first.</summary>
		public IReadOnlyList<string> Errors { get { lock (_stateLock) return _errors.ToList(); } }
		/// <summary>The clipboard's text.</summary>
		public string Clipboard { get; private set; }
		/// <summary>True after MoveTaskToBack until a command brings the app back.</summary>
		public bool InBackground { get; private set; }
		/// <summary>True once "quit" was given.</summary>
		public bool HasQuit { get; private set; }

		internal void ShowToast(string text) => AddEvent("toast: " + text);
		internal void SetClipboard(string text) { Clipboard = text; AddEvent("copied to the clipboard: " + Shorten(text)); }
		internal Java.Lang.Object GetSystemService(string name) => name != null && _services.TryGetValue(name, out var service) ? service : null;
		internal bool IsGranted(string permission) { lock (_stateLock) return _granted.Contains(permission); }

		void AddEvent(string text) { lock (_stateLock) _events.Add(text); }

		void RecordError(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			var frame = e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("at "));
			lock (_stateLock) { _errors.Add(e.ToString()); _events.Add($"error: {e.GetType().Name}: {e.Message}" + (frame != null ? " (" + frame + ")" : "")); }
		}

		static string Shorten(string text) => text == null ? "" : text.Length <= 80 ? text.Replace("\n", " / ") : text.Substring(0, 77).Replace("\n", " / ") + "...";

		// ---------------------------------------------------------------- the UI thread

		/// <summary>Queues work for the UI thread (the next RunUntilIdle runs it).</summary>
		public void Post(Action action) => Looper.MainLooper.Post(action);

		/// <summary>Runs the UI queue (see the top of this file) for at most MaxWait.</summary>
		public void RunUntilIdle() => RunUntilIdle(MaxWait);

		public void RunUntilIdle(TimeSpan maxWait) => Pump(maxWait, SettleTime);

		/// <summary>Runs the UI queue for the given time, whatever happens meanwhile.</summary>
		public void RunFor(TimeSpan time) => Pump(time, time);

		/// <summary>Runs the UI queue until the condition holds (checked between work items) or the timeout passes; true when it held.</summary>
		public bool RunUntil(Func<bool> condition, TimeSpan timeout)
		{
			var clock = Stopwatch.StartNew();
			while (!condition())
			{
				if (clock.Elapsed >= timeout) return false;
				Pump(TimeSpan.FromMilliseconds(50), TimeSpan.Zero);
				if (!condition()) Looper.MainLooper.WaitForWork(10);
			}
			return true;
		}

		void Pump(TimeSpan maxWait, TimeSpan settle)
		{
			lock (_pumpLock)
			using (Looper.MainLooper.EnterMainThread())
			{
				var clock = Stopwatch.StartNew();
				var quietSince = TimeSpan.Zero;
				// Pool threads already busy when the pump starts belong to the host (e.g. a test
				// runner) or to work that an earlier pump waited for already.
				int baseline = BusyThreads();
				while (clock.Elapsed < maxWait)
				{
					if (Looper.MainLooper.TryTake(out var work))
					{
						try { work(); } catch (Exception e) { RecordError(e); }
						quietSince = clock.Elapsed;
						continue;
					}
					if (BusyThreads() > baseline || ThreadPool.PendingWorkItemCount > 0) quietSince = clock.Elapsed;
					if (clock.Elapsed - quietSince >= settle) break;
					Looper.MainLooper.WaitForWork(10);
				}
			}
		}

		/// <summary>The pool threads busy (other than the calling thread).</summary>
		static int BusyThreads()
		{
			ThreadPool.GetMaxThreads(out int max, out _);
			ThreadPool.GetAvailableThreads(out int available, out _);
			return max - available - (Thread.CurrentThread.IsThreadPoolThread ? 1 : 0);
		}

		/// <summary>Runs a command on the UI thread, then the queue until idle; the events list starts afresh.</summary>
		void Command(Action action)
		{
			lock (_stateLock) _events.Clear();
			Post(() =>
			{
				if (InBackground && action != null) BringToFront();
				action?.Invoke();
			});
			RunUntilIdle();
		}

		// ---------------------------------------------------------------- activity manager

		/// <summary>Starts the app afresh with the given activity (an earlier task is closed first).</summary>
		public void Start(Type activityType) => Command(() =>
		{
			CloseTask();
			StartActivity(Application.Instance, new Intent(Application.Instance, activityType), -1);
		});

		/// <summary>Starts the activity marked [Activity(MainLauncher = true)] in the assembly.</summary>
		public void StartMainLauncher(Assembly assembly)
		{
			var type = assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>(false)?.MainLauncher == true)
				?? throw new InvalidOperationException("No [Activity(MainLauncher = true)] in " + assembly.GetName().Name);
			Start(type);
		}

		internal void StartActivity(Context from, Intent intent, int requestCode)
		{
			var caller = from as Activity ?? TopActivity;
			if (intent.Component == null)
			{
				AddEvent("opened outside the app: " + intent.Describe());
				if (caller != null && requestCode >= 0) Post(() => caller.PerformActivityResult(requestCode, Result.Canceled, null));
				return;
			}
			Post(() => Launch(caller, intent, requestCode));
		}

		void Launch(Activity caller, Intent intent, int requestCode)
		{
			var type = intent.Component;
			var attribute = type.GetCustomAttribute<ActivityAttribute>(false);
			var activity = (Activity)Activator.CreateInstance(type, true);
			activity.Application = Application.Instance;
			activity.Intent = intent;
			activity.Title = ResourceFiles.Text(attribute?.Label);
			activity.Caller = requestCode >= 0 ? caller : null;
			activity.RequestCode = requestCode;

			var below = TopActivity;
			if (below?.State == Activity.LifeState.Resumed) below.PerformPause();
			var cleared = (intent.Flags & ActivityFlags.ClearTask) != 0 ? Activities.ToList() : new List<Activity>();
			lock (_stateLock) _stack.Add(activity);

			activity.PerformCreate(null);
			activity.PerformStart();
			activity.PerformResume();

			if (below != null && !cleared.Contains(below))
			{
				below.PerformStop();
				if (below.GetType().GetCustomAttribute<ActivityAttribute>(false)?.NoHistory == true && !below.IsFinishing) { below.IsFinishing = true; Destroy(below); }
			}
			cleared.ForEach(a => { a.IsFinishing = true; if (a.State == Activity.LifeState.Paused) a.PerformStop(); Destroy(a); });
		}

		internal void Finish(Activity activity)
		{
			if (activity.IsFinishing || activity.IsDestroyed) return;
			activity.IsFinishing = true;
			Post(() => Close(activity));
		}

		/// <summary>Takes a finished activity off the task; the one below comes back (with the result when it asked for one).</summary>
		void Close(Activity activity)
		{
			bool managed;
			lock (_stateLock) managed = _stack.Contains(activity);
			if (!managed || activity.IsDestroyed) return;
			bool wasTop = activity == TopActivity;
			if (activity.State == Activity.LifeState.Resumed) activity.PerformPause();
			lock (_stateLock) _stack.Remove(activity);

			var caller = activity.Caller;
			bool resultDelivered = false;
			if (wasTop && TopActivity is Activity next && !InBackground)
			{
				if (next.State == Activity.LifeState.Stopped) { next.PerformRestart(); next.PerformStart(); }
				if (caller == next) { next.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData); resultDelivered = true; }
				next.PerformResume();
			}
			if (caller != null && !resultDelivered && !caller.IsDestroyed) caller.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
			if (activity.State != Activity.LifeState.Stopped) activity.PerformStop();
			Destroy(activity);
			if (TopActivity == null) AddEvent("the app has closed (no activity left)");
		}

		void Destroy(Activity activity)
		{
			lock (_stateLock)
			{
				_stack.Remove(activity);
				_overlays.RemoveAll(o => OwnerOf(o) == activity);
			}
			activity.PerformDestroy();
		}

		/// <summary>Closes every activity and overlay (before a fresh start).</summary>
		void CloseTask()
		{
			foreach (var activity in Activities.AsEnumerable().Reverse())
			{
				activity.IsFinishing = true;
				if (activity.State == Activity.LifeState.Resumed) activity.PerformPause();
				if (activity.State != Activity.LifeState.Stopped) activity.PerformStop();
				Destroy(activity);
			}
			lock (_stateLock) _overlays.Clear();
			InBackground = false;
			FilePicker?.TrySetResult(null); FilePicker = null;
			Camera?.TrySetResult(null); Camera = null;
		}

		internal bool MoveTaskToBack(Activity activity, bool nonRoot)
		{
			if (!nonRoot && activity != Activities.FirstOrDefault()) return false;
			Post(() =>
			{
				if (InBackground || TopActivity is not Activity top) return;
				InBackground = true;
				if (top.State == Activity.LifeState.Resumed) top.PerformPause();
				top.PerformStop();
				AddEvent("the app went to the background (any command brings it back)");
			});
			return true;
		}

		/// <summary>The user opens the app again: the top activity restarts.</summary>
		void BringToFront()
		{
			InBackground = false;
			if (TopActivity is Activity top && top.State == Activity.LifeState.Stopped) { top.PerformRestart(); top.PerformStart(); top.PerformResume(); }
		}

		/// <summary>The user allows every permission asked for; the activity pauses while the question is up.</summary>
		internal void RequestPermissions(Activity activity, string[] permissions, int requestCode) => Post(() =>
		{
			bool asked = permissions.Any(p => !IsGranted(p)) && activity.State == Activity.LifeState.Resumed;
			if (asked) activity.PerformPause();
			lock (_stateLock) foreach (var p in permissions) _granted.Add(p);
			activity.OnRequestPermissionsResult(requestCode, permissions, permissions.Select(_ => Permission.Granted).ToArray());
			if (asked) activity.PerformResume();
		});

		/// <summary>The token of the window showing the view: its activity's (or the dialog's activity's), else null.</summary>
		internal IBinder WindowTokenOf(View view)
		{
			var root = view.Root;
			foreach (var activity in Activities) if (activity.ContentView == root) return activity.WindowToken;
			foreach (var overlay in Overlays) if (overlay is AlertDialog d && d.View?.Root == root) return (d.Context as Activity)?.WindowToken ?? new Android.OS.Binder();
			return null;
		}

		// ---------------------------------------------------------------- overlays, picker, camera

		internal void ShowOverlay(object overlay) { lock (_stateLock) if (!_overlays.Contains(overlay)) _overlays.Add(overlay); }
		internal void CloseOverlay(object overlay) { lock (_stateLock) _overlays.Remove(overlay); }

		static Activity OwnerOf(object overlay) => overlay switch
		{
			Dialog d => d.Context as Activity,
			AndroidX.AppCompat.Widget.PopupMenu m => m.Context as Activity,
			Choices c => c.Spinner.Context as Activity,
			_ => null,
		};

		/// <summary>A spinner's list of items, open until one is picked.</summary>
		internal sealed class Choices
		{
			public Widget.Spinner Spinner;
			public Widget.BaseAdapter Adapter;
			public Action<int> Select;
		}

		internal void ShowChoices(Widget.Spinner spinner, Widget.BaseAdapter adapter, Action<int> select) =>
			ShowOverlay(new Choices { Spinner = spinner, Adapter = adapter, Select = select });

		/// <summary>The open file picker, or null. The file picker stand-in opens it with OpenFilePicker; Pick answers it.</summary>
		public static TaskCompletionSource<string[]> FilePicker { get; private set; }
		internal static bool FilePickerMultiple { get; private set; }

		/// <summary>The open camera, or null. The camera stand-in opens it with OpenCamera; Photo answers it.</summary>
		public static TaskCompletionSource<string> Camera { get; private set; }

		/// <summary>
		/// Opens the device's file picker: the task ends with the full paths the user picks ("pick PATH",
		/// several separated by ';'), or null when the user goes back.
		/// </summary>
		public static Task<string[]> OpenFilePicker(bool multiple = false)
		{
			var picker = new TaskCompletionSource<string[]>(TaskCreationOptions.RunContinuationsAsynchronously);
			FilePicker?.TrySetResult(null);
			FilePicker = picker;
			FilePickerMultiple = multiple;
			return picker.Task;
		}

		/// <summary>Opens the device's camera: the task ends with the full path of the image file the user hands it ("photo PATH"), or null when the user goes back.</summary>
		public static Task<string> OpenCamera()
		{
			var camera = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
			Camera?.TrySetResult(null);
			Camera = camera;
			return camera.Task;
		}
	}
}
