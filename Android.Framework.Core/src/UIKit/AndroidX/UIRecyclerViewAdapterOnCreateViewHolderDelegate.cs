/*
 * Signature for a callback that builds a view holder from a parent group and an integer view type.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Android.Framework.Core.UIKit.AndroidX {
	public delegate RecyclerView.ViewHolder UIRecyclerViewAdapterOnCreateViewHolderDelegate(ViewGroup view, int view_type);
}
