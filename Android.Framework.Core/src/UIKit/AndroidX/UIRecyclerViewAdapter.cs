/*
 * RecyclerView adapter whose item count, holder creation and binding all come from assignable
 * delegates, so the adapter itself holds no data.
 */
using AndroidX.RecyclerView.Widget;

namespace Android.Framework.Core.UIKit.AndroidX
{
    public class UIRecyclerViewAdapter : RecyclerView.Adapter
    {
        public System.Func<int> ItemCountDelegate { get; set; }

        public UIRecyclerViewAdapterOnCreateViewHolderDelegate OnCreateViewHolderDelegate { get; set; }

        public UIRecyclerViewAdapterOnBindViewHolderDelegate OnBindViewHolderDelegate { get; set; }

        /// <summary>
        /// With no count delegate assigned, the list reports zero items.
        /// </summary>
        public override int ItemCount => ItemCountDelegate?.Invoke() ?? 0;

        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup view, int view_type)
        {
            return OnCreateViewHolderDelegate?.Invoke(view, view_type);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            OnBindViewHolderDelegate?.Invoke(holder, position);
        }

        /// <summary>
        /// Positions double as item ids.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Each position is its own view type, so OnCreateViewHolder receives the position as
        /// view_type and RecyclerView only reuses a holder for that same position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }
    }
}
