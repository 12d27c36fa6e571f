// Stand-in for Xamarin.Essentials.Platform (Xamarin.Essentials, Android): the hooks an activity
// hands to Essentials. The file picker of this stand-in is the device's own (DeviceHost), which needs
// neither the activity nor the permission results, and no Essentials permission request is ever
// pending here, so both calls have nothing to do.
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
	public static class Platform
	{
		public static void Init(Activity activity, Bundle bundle) { }

		public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
	}
}
