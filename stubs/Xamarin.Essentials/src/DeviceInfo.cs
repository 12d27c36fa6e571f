// Stand-in for Xamarin.Essentials.DeviceInfo and DeviceIdiom (Xamarin.Essentials 1.x, Android, where
// DeviceIdiom is an enum): what the device says about itself.
//   Idiom          from the screen, as Essentials does on Android: a smallest width of 600 dp or more
//                  is a tablet, else a phone (the stand-in's screen is a 10-inch tablet).
//   VersionString  the Android release of the API level the device reports (Build.VERSION.SdkInt).
//   Manufacturer,  the maker and model that this machine reports (/sys/class/dmi/id), else "unknown"
//   Model          (Android's Build.UNKNOWN), as on a device whose build does not name them.
using System;
using System.IO;
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
	public enum DeviceIdiom { Phone, Tablet, Desktop, TV, Watch }

	public static class DeviceInfo
	{
		public static string Manufacturer => MachineValue("sys_vendor");

		public static string Model => MachineValue("product_name");

		public static string VersionString => Build.VERSION.SdkInt switch
		{
			BuildVersionCodes.Kitkat => "4.4",
			BuildVersionCodes.O => "8.0",
			BuildVersionCodes.R => "11",
			var level => ((int)level).ToString(),
		};

		public static DeviceIdiom Idiom
		{
			get
			{
				var configuration = Application.Context.Resources.Configuration;
				return Math.Min(configuration.ScreenWidthDp, configuration.ScreenHeightDp) >= 600 ? DeviceIdiom.Tablet : DeviceIdiom.Phone;
			}
		}

		static string MachineValue(string name)
		{
			string path = Path.Combine("/sys/class/dmi/id", name);
			string value = File.Exists(path) ? File.ReadAllText(path).Trim() : "";
			return value.Length > 0 ? value : "unknown";
		}
	}
}
