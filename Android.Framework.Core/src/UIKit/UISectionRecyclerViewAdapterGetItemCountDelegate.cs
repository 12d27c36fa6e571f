/*
 * Signature that returns how many items the given section holds.
 */
namespace Android.Framework.Core.UIKit {
	public delegate int UISectionRecyclerViewAdapterGetItemCountDelegate(int section);
}
