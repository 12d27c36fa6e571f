// Stand-in for the Android.Widget layouts and simple views (Mono.Android): they hold their children,
// layout params and settings; nothing is measured or drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public enum Orientation { Horizontal = 0, Vertical = 1 }

	public enum LayoutRules { AlignParentBottom = 12, AlignParentRight = 11, CenterInParent = 13, CenterVertical = 15 }

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
		protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public virtual Orientation Orientation { get; set; }
		internal GravityFlags Gravity { get; private set; }
		public virtual void SetGravity(GravityFlags gravity) => Gravity = gravity;

		internal override ViewGroup.LayoutParams GenerateDefaultLayoutParams() =>
			new LayoutParams(Orientation == Orientation.Vertical ? ViewGroup.LayoutParams.MatchParent : ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public GravityFlags Gravity { get; set; }
			public float Weight { get; set; }
		}
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
		protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		internal override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

		public new class LayoutParams : MarginLayoutParams
		{
			/// <summary>Rule to subject id; -1 (TRUE) for rules that take no subject.</summary>
			internal Dictionary<LayoutRules, int> Rules { get; } = new Dictionary<LayoutRules, int>();
			public LayoutParams(int width, int height) : base(width, height) { }
			public bool AlignWithParent { get; set; }
			public virtual void AddRule(LayoutRules verb) => Rules[verb] = -1;
			public virtual void AddRule(LayoutRules verb, int subject) => Rules[verb] = subject;
			public virtual void RemoveRule(LayoutRules verb) => Rules.Remove(verb);
		}
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
		protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		internal override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public GravityFlags Gravity { get; set; }
		}
	}

	public class GridLayout : ViewGroup
	{
		/// <summary>
		/// There is no GenerateDefaultLayoutParams override, so a child added without params gets
		/// plain ViewGroup.LayoutParams here, while Android's GridLayout gives it
		/// GridLayout.LayoutParams.
		/// </summary>
		public GridLayout(Context context) : base(context) { }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams() : base(WrapContent, WrapContent) { }
			/// <summary>
			/// RowSpec and ColumnSpec start as null here, where Android starts both as an undefined
			/// spec.
			/// </summary>
			public Spec RowSpec { get; set; }
			public Spec ColumnSpec { get; set; }
		}

		public class Spec : Java.Lang.Object { internal Spec() { } }
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context) { }
	}

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView(Context context) : base(context) { }
		public virtual bool FillViewport { get; set; }
	}

	/// <summary>Plays nothing: it keeps the video's path and whether it was started.</summary>
	public class VideoView : View
	{
		public VideoView(Context context) : base(context) { }
		internal string VideoPath { get; private set; }
		public virtual void SetVideoPath(string path) => VideoPath = path;
		public virtual void Start() => IsPlaying = VideoPath != null;
		public virtual bool IsPlaying { get; private set; }
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }
		/// <summary>The image's resource id; as on Android an unknown id just shows nothing.</summary>
		internal int ImageResource { get; private set; }
		/// <summary>
		/// Starts as null in this stub; an Android ImageView starts with FitCenter.
		/// </summary>
		internal ScaleType ImageScaleType { get; private set; }
		public virtual void SetImageResource(int resId) => ImageResource = resId;
		/// <summary>The bitmap shown; null shows nothing.</summary>
		internal global::Android.Graphics.Bitmap ImageBitmap { get; private set; }
		public virtual void SetImageBitmap(global::Android.Graphics.Bitmap bm) => ImageBitmap = bm;
		public virtual void SetScaleType(ScaleType scaleType) => ImageScaleType = scaleType;

		public sealed class ScaleType : Java.Lang.Object
		{
			ScaleType() { }
			public static ScaleType CenterCrop { get; } = new ScaleType();
			public static ScaleType CenterInside { get; } = new ScaleType();
		}
	}

	/// <summary>A spinner by default; the horizontal bar style (Resource.Attribute.ProgressBarStyleHorizontal) shows Progress out of 100.</summary>
	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context) { }
		public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Indeterminate = defStyleAttr != global::Android.Resource.Attribute.ProgressBarStyleHorizontal; }
		internal bool Indeterminate { get; } = true;
		public virtual Drawable IndeterminateDrawable { get; set; } = new GradientDrawable();
		/// <summary>
		/// Stored as given here; Android keeps progress between the bar's minimum and maximum and
		/// ignores it while the bar is indeterminate.
		/// </summary>
		public virtual int Progress { get; set; }
	}
}
