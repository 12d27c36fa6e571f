/*
 * Signature that takes no arguments and returns how many items there are.
 */
namespace Android.Framework.Core.UIKit {
	public delegate int UIRecyclerViewAdapterItemCountDelegate();
}
