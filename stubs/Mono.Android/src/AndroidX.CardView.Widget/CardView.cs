// Stand-in for AndroidX.CardView.Widget.CardView: a frame that holds its card settings.
using Android.Content;
using Android.Widget;

namespace AndroidX.CardView.Widget
{
	public class CardView : FrameLayout
	{
		public CardView(Context context) : base(context) { }
		internal int CardBackgroundColor { get; private set; }
		/// <summary>
		/// Only stores the color here, unlike AndroidX, which repaints the card.
		/// </summary>
		public virtual void SetCardBackgroundColor(int color) => CardBackgroundColor = color;
		public virtual bool UseCompatPadding { get; set; }
		public virtual float CardElevation { get; set; }
		public virtual float Radius { get; set; }
	}
}
