/*
 * Signature that returns a long id for the item at a position.
 */
namespace Android.Framework.Core.UIKit {
	public delegate long UIRecyclerViewAdapterGetItemIdDelegate(int position);
}
