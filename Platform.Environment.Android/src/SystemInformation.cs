/*
 * Reports device, platform and app details for Android, most of them read fresh from
 * Xamarin.Essentials or the package manager on each access. The device id and the document and
 * temp directories are fixed when the single Instance is built. Init installs that instance as
 * ISystemInformation.Default.
 */
using System;
using Android.App;
using Platform.Environment.IO;

namespace Platform.Environment.Android
{
	public sealed class SystemInformation : ISystemInformation
	{
		public static readonly SystemInformation Instance = new SystemInformation();

		public string BrandName => Xamarin.Essentials.DeviceInfo.Manufacturer;
		public string ModelName => Xamarin.Essentials.DeviceInfo.Model;
		/// <summary>
		/// Each Xamarin.Essentials idiom maps to the value of the same name, and any idiom outside
		/// these five gives Unspecified.
		/// </summary>
		public Idiom Idiom
		{
			get 
			{
				switch (Xamarin.Essentials.DeviceInfo.Idiom)
				{
					case Xamarin.Essentials.DeviceIdiom.Phone:
						return Idiom.Phone;
					case Xamarin.Essentials.DeviceIdiom.Tablet:
						return Idiom.Tablet;
					case Xamarin.Essentials.DeviceIdiom.Desktop:
						return Idiom.Desktop;
					case Xamarin.Essentials.DeviceIdiom.Watch:
						return Idiom.Watch;
					case Xamarin.Essentials.DeviceIdiom.TV:
						return Idiom.TV;
					default:
						return Idiom.Unspecified;
				}
			}
		}
		public Platform Platform => Platform.Android;
		public string SystemVersion => Xamarin.Essentials.DeviceInfo.VersionString;
		public string DeviceId { get; }
		public string AppVersion => Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName;
		public IODirectory DocumentDirectory { get; }
		public IODirectory TempDirectory { get; }

		SystemInformation()
		{
			DeviceId = GetDeviceId();
			DocumentDirectory = new IO.IODirectory(new Uri(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments)));
			TempDirectory = new IO.IODirectory(new Uri(System.IO.Path.GetTempPath()));
		}

		/// <summary>
		/// The id is kept in preferences under "DEVICE_ID". The first run stores a new GUID and
		/// later runs read the same one back, because GetString returns null for a missing key.
		/// </summary>
		string GetDeviceId()
		{
			var @default = UserDefault.Instance;
			var device_id = @default.GetString("DEVICE_ID");
			if (device_id is null)
			{
				@default.SetString("DEVICE_ID", device_id = Guid.NewGuid().ToString());
			}

			return device_id;
		}
		public static void Init()
		{
			ISystemInformation.Default = Instance;
		}
	}
}
