/*
 * Signature for a pager callback that makes the Java object for a given position inside a
 * container group.
 */
using Android.Views;
using Java.Lang;

namespace Android.Framework.Core.UIKit {
	public delegate Object UIPagerAdapterInstantiateItemDelegate(ViewGroup view, int position);
}
