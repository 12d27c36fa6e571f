/*
 * Signature that passes a view's new width and height followed by the previous width and height.
 */
using Android.Views;

namespace Android.Framework.Core.UIKit {
	public delegate void UIViewOnSizeChangedDelegate(View view, int width, int height, int old_width, int old_height);
}
