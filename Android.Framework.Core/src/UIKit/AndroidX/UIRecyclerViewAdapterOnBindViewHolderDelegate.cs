/*
 * Signature for a bind callback that takes a view holder and its position and hands back a view
 * holder.
 */
using AndroidX.RecyclerView.Widget;

namespace Android.Framework.Core.UIKit.AndroidX {
	public delegate RecyclerView.ViewHolder UIRecyclerViewAdapterOnBindViewHolderDelegate(RecyclerView.ViewHolder view, int position);
}
