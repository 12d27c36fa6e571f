/*
 * Signature that returns an int view type for an item addressed by section and position.
 */
namespace Android.Framework.Core.UIKit {
	public delegate int UISectionRecyclerViewAdapterGetItemViewTypeDelegate(int section, int position);
}
