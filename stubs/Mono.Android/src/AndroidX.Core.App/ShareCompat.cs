// Stand-in for AndroidX.Core.App.ShareCompat: builds the send intent that shares a file.
using Android.App;
using Android.Content;
using Android.Net;

namespace AndroidX.Core.App
{
	public static class ShareCompat
	{
		public class IntentBuilder : Java.Lang.Object
		{
			readonly Intent _intent = new Intent(Intent.ActionSend);
			IntentBuilder() { }
			/// <summary>
			/// Ignores the activity, whereas AndroidX adds calling-package and calling-activity
			/// extras from it.
			/// </summary>
			public static IntentBuilder From(Activity launchingActivity) => new IntentBuilder();
			public IntentBuilder SetType(string mimeType) { _intent.MimeType = mimeType; return this; }
			public IntentBuilder SetStream(Uri streamUri) { _intent.PutExtraObject(Intent.ExtraStream, streamUri); return this; }
			public Intent Intent => _intent;
		}
	}
}
