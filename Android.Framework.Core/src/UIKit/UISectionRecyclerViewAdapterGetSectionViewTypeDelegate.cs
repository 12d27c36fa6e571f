/*
 * Signature that returns an int view type for a section as a whole.
 */
namespace Android.Framework.Core.UIKit {
	public delegate int UISectionRecyclerViewAdapterGetSectionViewTypeDelegate(int section);
}
