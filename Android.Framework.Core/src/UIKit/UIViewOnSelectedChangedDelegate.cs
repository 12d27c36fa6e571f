/*
 * Signature that passes a view and its new selected value.
 */
using Android.Views;

namespace Android.Framework.Core.UIKit {
	public delegate void UIViewOnSelectedChangedDelegate(View view, bool value);
}
