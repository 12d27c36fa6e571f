/*
 * Bind signature that returns nothing, unlike the same-named delegate in the AndroidX namespace,
 * which returns a view holder.
 */
using AndroidX.RecyclerView.Widget;

namespace Android.Framework.Core.UIKit {
	public delegate void UIRecyclerViewAdapterOnBindViewHolderDelegate(RecyclerView.ViewHolder view, int position);
}
