// Stand-in for Android.Content.Context / ContextWrapper (Mono.Android): the app's folders,
// package, resources, system services and activity starts, all served by Android.App.DeviceHost.
using System;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
	public enum FileCreationMode { Private = 0 }

	public abstract class Context : Java.Lang.Object
	{
		public const string ClipboardService = "clipboard";
		public const string InputMethodService = "input_method";
		public const string PowerService = "power";
		public const string VibratorService = "vibrator";

		protected Context() { }
		protected Context(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public virtual Context ApplicationContext => global::Android.App.Application.Context;
		public virtual ContentResolver ContentResolver => ContentResolver.Instance;
		public virtual PackageManager PackageManager => PackageManager.Instance;
		public virtual Resources Resources => Resources.Instance;
		public virtual Resources.Theme Theme => Resources.Instance.AppTheme;
		/// <summary>The package attribute of the app's AndroidManifest.xml (see DeviceHost.PackageName).</summary>
		public virtual string PackageName => global::Android.App.DeviceHost.PackageName;

		/// <summary>The app's private folders: "files" and "cache" under DeviceHost.FilesRoot.</summary>
		public virtual Java.IO.File FilesDir => new Java.IO.File(global::Android.App.DeviceHost.Folder("files"));
		public virtual Java.IO.File CacheDir => new Java.IO.File(global::Android.App.DeviceHost.Folder("cache"));
		public virtual Java.IO.File GetExternalFilesDir(string type) =>
			new Java.IO.File(global::Android.App.DeviceHost.Folder(System.IO.Path.Combine("sdcard", "Android", "data", PackageName, "files", type ?? "")));

		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

		/// <summary>The clipboard, input method, power and vibrator services; null for any other name.</summary>
		public virtual Java.Lang.Object GetSystemService(string name) => global::Android.App.DeviceHost.Current.GetSystemService(name);

		public virtual void StartActivity(Intent intent) => global::Android.App.DeviceHost.Current.StartActivity(this, intent, -1);
	}

	public class ContextWrapper : Context
	{
		public ContextWrapper() { }
		protected ContextWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public override Java.Lang.Object GetSystemService(string name) => base.GetSystemService(name);
		public override Resources Resources => base.Resources;

		/// <summary>Granted once the app has asked for the permission (the host's user grants every request).</summary>
		public virtual Permission CheckCallingOrSelfPermission(string permission) =>
			global::Android.App.DeviceHost.Current.IsGranted(permission) ? Permission.Granted : Permission.Denied;
	}

	public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; }
	}

	public interface IDialogInterface : Android.Runtime.IJavaObject
	{
		void Cancel();
		void Dismiss();
	}
}
