/*
 * Signature that returns a long id for an item addressed by section and position.
 */
namespace Android.Framework.Core.UIKit {
	public delegate long UISectionRecyclerViewAdapterGetItemIdDelegate(int section, int position);
}
