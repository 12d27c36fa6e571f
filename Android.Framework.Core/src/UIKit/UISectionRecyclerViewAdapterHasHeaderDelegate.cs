/*
 * Signature that tells whether the given section has a header.
 */
namespace Android.Framework.Core.UIKit {
	public delegate bool UISectionRecyclerViewAdapterHasHeaderDelegate(int section);
}
