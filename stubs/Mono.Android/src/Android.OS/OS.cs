// Stand-in for Android.OS (Mono.Android): build version, bundles, file descriptors, power and
// vibration services, and the main Looper: the one UI queue that Android.App.DeviceHost pumps.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
	public enum BuildVersionCodes { Kitkat = 19, O = 26, R = 30 }

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>The API level this device reports (Android 11).</summary>
			public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.R;
		}
	}

	/// <summary>Saved instance state. Nothing is saved across activities here, so it stays empty.</summary>
	public sealed class Bundle : Java.Lang.Object { }

	public sealed class CancellationSignal : Java.Lang.Object
	{
		public bool IsCanceled { get; private set; }
		public void Cancel() => IsCanceled = true;
	}

	public interface IBinder : Android.Runtime.IJavaObject { }
	internal sealed class Binder : Java.Lang.Object, IBinder { }

	public static class Environment
	{
		/// <summary>The shared storage folder: "sdcard" under the device's folder (see DeviceHost.FilesRoot).</summary>
		public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Android.App.DeviceHost.Folder("sdcard"));
	}

	public enum ParcelFileMode { ReadOnly = 0x10000000, WriteOnly = 0x20000000, ReadWrite = 0x30000000, Truncate = 0x04000000 }

	public sealed class ParcelFileDescriptor : Java.Lang.Object
	{
		ParcelFileDescriptor(string path) { FileDescriptor = new Java.IO.FileDescriptor(path); }
		internal string Path => FileDescriptor.FilePath;
		public Java.IO.FileDescriptor FileDescriptor { get; }
		public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileMode mode)
		{
			if (mode == ParcelFileMode.ReadOnly && !System.IO.File.Exists(file.Path)) throw new System.IO.FileNotFoundException(file.Path);
			return new ParcelFileDescriptor(file.Path);
		}
		internal static ParcelFileDescriptor ForPath(string path) => new ParcelFileDescriptor(path);
	}

	[Flags] public enum WakeLockFlags { Partial = 1, ScreenDim = 6 }

	public sealed class PowerManager : Java.Lang.Object
	{
		internal PowerManager() { }
		public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock();

		/// <summary>Keeps count of acquisitions, as the device does; the screen here never sleeps.</summary>
		public sealed class WakeLock : Java.Lang.Object
		{
			int _count;
			public bool IsHeld => _count > 0;
			public void Acquire() => _count++;
			public void Release() { if (_count == 0) throw new InvalidOperationException("WakeLock under-locked"); _count--; }
		}
	}

	public sealed class VibrationEffect : Java.Lang.Object
	{
		public const int DefaultAmplitude = -1;
		VibrationEffect(long ms) { Milliseconds = ms; }
		internal long Milliseconds { get; }
		public static VibrationEffect CreateOneShot(long milliseconds, int amplitude) => new VibrationEffect(milliseconds);
	}

	/// <summary>This machine has no vibrator motor: vibrating does nothing.</summary>
	public class Vibrator : Java.Lang.Object
	{
		internal Vibrator() { }
		public virtual void Vibrate(VibrationEffect vibe) { }
		public virtual void Vibrate(long milliseconds) { }
	}

	/// <summary>
	/// The main (UI) thread's message queue. Work posted here (RunOnUiThread, Handler.Post, View.Post,
	/// await continuations of UI code, activity starts) runs in order when Android.App.DeviceHost pumps
	/// it; the pumping thread is "the UI thread" while it does so.
	/// </summary>
	public sealed class Looper : Java.Lang.Object
	{
		[ThreadStatic] static int _mainDepth;
		readonly object _lock = new object();
		readonly Queue<Action> _queue = new Queue<Action>();

		Looper() { SynchronizationContext = new UiSynchronizationContext(this); }

		public static Looper MainLooper { get; } = new Looper();
		public static Looper MyLooper() => IsMainThread ? MainLooper : null;

		internal static bool IsMainThread => _mainDepth > 0;
		internal SynchronizationContext SynchronizationContext { get; }

		internal void Post(Action action)
		{
			lock (_lock) { _queue.Enqueue(action); Monitor.PulseAll(_lock); }
		}

		internal bool TryTake(out Action action)
		{
			lock (_lock) { action = _queue.Count > 0 ? _queue.Dequeue() : null; return action != null; }
		}

		internal void WaitForWork(int milliseconds)
		{
			lock (_lock) { if (_queue.Count == 0) Monitor.Wait(_lock, milliseconds); }
		}

		/// <summary>Marks the calling thread as the UI thread (with the UI synchronization context) until the returned scope ends.</summary>
		internal IDisposable EnterMainThread() => new MainThreadScope(this);

		sealed class MainThreadScope : IDisposable
		{
			readonly SynchronizationContext _previous = SynchronizationContext.Current;
			public MainThreadScope(Looper looper) { _mainDepth++; SynchronizationContext.SetSynchronizationContext(looper.SynchronizationContext); }
			public void Dispose() { _mainDepth--; SynchronizationContext.SetSynchronizationContext(_previous); }
		}

		/// <summary>Continuations of awaits made on the UI thread come back through the queue.</summary>
		sealed class UiSynchronizationContext : SynchronizationContext
		{
			readonly Looper _looper;
			public UiSynchronizationContext(Looper looper) { _looper = looper; }
			public override void Post(SendOrPostCallback d, object state) => _looper.Post(() => d(state));
			public override void Send(SendOrPostCallback d, object state)
			{
				if (IsMainThread) { d(state); return; }
				using (var done = new ManualResetEventSlim())
				{
					_looper.Post(() => { try { d(state); } finally { done.Set(); } });
					done.Wait();
				}
			}
			public override SynchronizationContext CreateCopy() => this;
		}
	}

	public class Handler : Java.Lang.Object
	{
		readonly Looper _looper;
		public Handler(Looper looper) { _looper = looper; }
		public bool Post(Action action) { _looper.Post(action); return true; }
	}
}
