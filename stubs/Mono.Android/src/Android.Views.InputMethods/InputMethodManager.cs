// Stand-in for Android.Views.InputMethods (Mono.Android): there is no on-screen keyboard here, so
// hiding it only reports whether the window was there.
using Android.OS;

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags { None = 0 }

	public sealed class InputMethodManager : Java.Lang.Object
	{
		internal InputMethodManager() { }
		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
	}
}
