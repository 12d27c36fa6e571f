/*
 * A RecyclerView adapter that hands each callback to an assignable delegate or event. When none is
 * set it falls back to defaults: zero items, the position as the item id and view type 0. Attach,
 * detach and recycle notifications reach only holders that are UIRecyclerViewHolder.
 */
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using System;

namespace Android.Framework.Core.UIKit
{
    public class UIRecyclerViewAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Raised when the <c>ViewHolder</c> binding
        /// for the item of the given position.
        /// </summary>
        public event UIRecyclerViewAdapterOnBindViewHolderDelegate OnViewHolderBinding;


        public UIRecyclerViewAdapterItemCountDelegate ItemCountDelegate { get; set; }
        
        public UIRecyclerViewAdapterGetItemIdDelegate GetItemIdDelegate { get; set; }

        public UIRecyclerViewAdapterGetItemViewTypeDelegate GetItemViewTypeDelegate { get; set; }

        public UIRecyclerViewAdapterOnCreateViewHolderDelegate OnCreateViewHolderDelegate { get; set; }


        public override int ItemCount => ItemCountDelegate?.Invoke() ?? 0;

        /// <summary>
        /// With no delegate, position 5 gets id 5, so ids stay stable only while positions do.
        /// </summary>
        public override long GetItemId(int position) => GetItemIdDelegate?.Invoke(position) ?? position;

        public override int GetItemViewType(int position) => GetItemViewTypeDelegate?.Invoke(position) ?? 0;

        /// <summary>
        /// OnCreateViewHolderDelegate must be set before any item is shown, since this returns null
        /// without it.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup view, int view_type) {
            return OnCreateViewHolderDelegate?.Invoke(view, view_type);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) {
            OnViewHolderBinding?.Invoke(holder, position);
        }

        /// <summary>
        /// The base method is not called, and holders of other types get no notification.
        /// </summary>
        public override void OnViewAttachedToWindow(Java.Lang.Object holder) {
            (holder as UIRecyclerViewHolder)?.OnViewAttachedToWindow();
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder) {
            (holder as UIRecyclerViewHolder)?.OnViewDetachedFromWindow();
        }

        public override void OnViewRecycled(Java.Lang.Object holder) {
            (holder as UIRecyclerViewHolder)?.OnViewRecycled();
        }
    }
}
