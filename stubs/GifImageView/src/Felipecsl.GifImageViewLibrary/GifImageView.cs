// Stand-in for Felipecsl.GifImageViewLibrary.GifImageView (GifImageView for Xamarin.Android): an
// image view that plays the GIF given as bytes. It holds the bytes and whether it is animating;
// nothing is decoded or drawn. As in the library, the animation runs only once there are bytes to play.
using Android.Content;
using Android.Widget;

namespace Felipecsl.GifImageViewLibrary
{
	public class GifImageView : ImageView
	{
		byte[] _bytes;

		public GifImageView(Context context) : base(context) { }

		/// <summary>True while the GIF plays.</summary>
		internal bool IsAnimating { get; private set; }

		/// <summary>The GIF to play (a file's bytes); a running animation goes on with the new one.</summary>
		public virtual void SetBytes(byte[] bytes) => _bytes = bytes;

		public virtual void StartAnimation() => IsAnimating = _bytes != null;

		public virtual void StopAnimation() => IsAnimating = false;
	}
}
