// Stand-in for AndroidX.Core.Content (FileProvider, ResourcesCompat) and AndroidX.Preference
// (PreferenceManager). FileProvider gives a file the content URI content://AUTHORITY/root/PATH
// (a root-path entry), which Android.Content.ContentResolver turns back into the file.
using System;
using Android.Content;
using Android.Graphics;
using Uri = Android.Net.Uri;

namespace AndroidX.Core.Content
{
	public class FileProvider : Java.Lang.Object
	{
		public static Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
			Uri.Parse("content://" + authority + "/root" + Uri.Encode(System.IO.Path.GetFullPath(file.Path)));

		internal static string PathOf(Uri uri) =>
			uri.Scheme == "content" && uri.Path.StartsWith("/root/") ? uri.Path.Substring(5) : null;
	}
}

namespace AndroidX.Core.Content.Resources
{
	public static class ResourcesCompat
	{
		/// <summary>The font of a res/font resource id. No glyphs are needed here, so the font file is not read.</summary>
		public static Typeface GetFont(Context context, int id) => new Typeface("font/" + id, TypefaceStyle.Normal);
	}
}

namespace AndroidX.Preference
{
	public static class PreferenceManager
	{
		/// <summary>The preferences named "PACKAGE_preferences", as on Android.</summary>
		public static ISharedPreferences GetDefaultSharedPreferences(Context context) =>
			context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
	}
}
