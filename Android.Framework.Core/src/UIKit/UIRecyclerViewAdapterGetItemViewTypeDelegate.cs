/*
 * Signature that returns an int view type for the item at a position.
 */
namespace Android.Framework.Core.UIKit {
	public delegate int UIRecyclerViewAdapterGetItemViewTypeDelegate(int position);
}
