// Stand-in for AndroidX.ConstraintLayout.Widget.ConstraintLayout: a layout that holds its children
// and the constraints set on their layout params (ids of the views they are tied to).
using Android.Content;
using Android.Views;

namespace AndroidX.ConstraintLayout.Widget
{
	public class ConstraintLayout : ViewGroup
	{
		public ConstraintLayout(Context context) : base(context) { }

		internal override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public int LeftToLeft { get; set; } = -1;
			public int LeftToRight { get; set; } = -1;
			public int RightToLeft { get; set; } = -1;
			public int RightToRight { get; set; } = -1;
			public int TopToTop { get; set; } = -1;
			public int TopToBottom { get; set; } = -1;
			public int BottomToTop { get; set; } = -1;
			public int BottomToBottom { get; set; } = -1;
			public int StartToStart { get; set; } = -1;
			public int StartToEnd { get; set; } = -1;
			public int EndToStart { get; set; } = -1;
			public int EndToEnd { get; set; } = -1;
			public int MatchConstraintMinWidth { get; set; }
			public int MatchConstraintMaxHeight { get; set; }
		}
	}
}
