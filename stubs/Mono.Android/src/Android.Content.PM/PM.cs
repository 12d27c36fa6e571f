// Stand-in for Android.Content.PM (Mono.Android): manifest enums, permissions and the package
// manager, whose version name comes from the app's AndroidManifest.xml.
using System;

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges
	{
		Mcc = 0x1, Mnc = 0x2, Locale = 0x4, Touchscreen = 0x8, Keyboard = 0x10, KeyboardHidden = 0x20,
		Navigation = 0x40, Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400,
		SmallestScreenSize = 0x800, Density = 0x1000, LayoutDirection = 0x2000, ColorMode = 0x4000, FontScale = 0x40000000,
	}

	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

	public enum Permission { Denied = -1, Granted = 0 }

	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
		public string VersionName { get; set; }
	}

	public class PackageManager : Java.Lang.Object
	{
		internal static PackageManager Instance { get; } = new PackageManager();
		PackageManager() { }

		/// <summary>Only the app itself is installed here; any other name throws (NameNotFoundException).</summary>
		public virtual PackageInfo GetPackageInfo(string packageName, int flags) =>
			packageName == global::Android.App.DeviceHost.PackageName
				? new PackageInfo { PackageName = packageName, VersionName = global::Android.App.DeviceHost.VersionName }
				: throw new InvalidOperationException("NameNotFoundException: " + packageName);
	}
}
