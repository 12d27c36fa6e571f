/*
 * Signature that binds a view holder for an item addressed by section and position.
 */
using AndroidX.RecyclerView.Widget;

namespace Android.Framework.Core.UIKit {
	public delegate void UISectionRecyclerViewAdapterOnBindViewHolderDelegate(RecyclerView.ViewHolder view, int section, int position);
}
