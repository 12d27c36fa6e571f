/*
 * Signature that binds a view holder for a section, given only the section index.
 */
using AndroidX.RecyclerView.Widget;

namespace Android.Framework.Core.UIKit {
	public delegate void UISectionRecyclerViewAdapterOnBindSectionViewHolderDelegate(RecyclerView.ViewHolder view, int section);
}
