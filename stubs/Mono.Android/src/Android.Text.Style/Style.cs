// Stand-in for Android.Text.Style (Mono.Android): the span bases the app subclasses.
using Android.Text;

namespace Android.Text.Style
{
	public abstract class CharacterStyle : Java.Lang.Object
	{
		public abstract void UpdateDrawState(TextPaint tp);
	}

	public abstract class MetricAffectingSpan : CharacterStyle
	{
		public abstract void UpdateMeasureState(TextPaint textPaint);
	}
}
