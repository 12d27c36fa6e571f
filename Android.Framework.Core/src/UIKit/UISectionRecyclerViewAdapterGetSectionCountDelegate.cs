/*
 * Signature that takes no arguments and returns the number of sections.
 */
namespace Android.Framework.Core.UIKit {
	public delegate int UISectionRecyclerViewAdapterGetSectionCountDelegate();
}
