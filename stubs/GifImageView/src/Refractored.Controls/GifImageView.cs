// Stand-in for Refractored.Controls.GifImageView (a GIF image view control), which the app names only
// in a using alias (010 ReportChecklistItemDetailActivity.cs): the same GIF view as
// Felipecsl.GifImageViewLibrary.GifImageView.
using Android.Content;

namespace Refractored.Controls
{
	public class GifImageView : Felipecsl.GifImageViewLibrary.GifImageView
	{
		public GifImageView(Context context) : base(context) { }
	}
}
