/*
 * Signature that returns a long id for a whole section.
 */
namespace Android.Framework.Core.UIKit {
	public delegate long UISectionRecyclerViewAdapterGetSectionIdDelegate(int section);
}
