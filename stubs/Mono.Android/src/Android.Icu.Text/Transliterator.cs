// Stand-in for Android.Icu.Text.Transliterator (Mono.Android): named by a "using static" in the app; no member is called.
namespace Android.Icu.Text
{
	public abstract class Transliterator : Java.Lang.Object { }
}
