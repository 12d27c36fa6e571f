/*
 * Create signature with the same shape as the one in the AndroidX namespace, declared again under
 * UIKit.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Android.Framework.Core.UIKit {
	public delegate RecyclerView.ViewHolder UIRecyclerViewAdapterOnCreateViewHolderDelegate(ViewGroup view, int view_type);
}
