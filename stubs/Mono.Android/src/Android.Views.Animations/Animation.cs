// Stand-in for Android.Views.Animations (Mono.Android): animations hold their settings; with no
// drawing an animation ends as soon as the UI thread runs it (see View.StartAnimation).
using System;

namespace Android.Views.Animations
{
	public abstract class Animation : Java.Lang.Object
	{
		public virtual long Duration { get; set; }
		public virtual bool FillAfter { get; set; }
		public event EventHandler<AnimationEndEventArgs> AnimationEnd;
		internal void End() => AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));

		public class AnimationEndEventArgs : EventArgs
		{
			public AnimationEndEventArgs(Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}
	}

	public class TranslateAnimation : Animation
	{
		public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { FromXDelta = fromXDelta; ToXDelta = toXDelta; FromYDelta = fromYDelta; ToYDelta = toYDelta; }
		internal float FromXDelta { get; }
		internal float ToXDelta { get; }
		internal float FromYDelta { get; }
		internal float ToYDelta { get; }
	}
}
