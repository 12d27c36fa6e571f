/*
 * A view holder with empty virtual hooks that UIRecyclerViewAdapter calls when the item view is
 * attached to or detached from the window and when it is recycled; subclasses override them to
 * react.
 */
using Android.Content;
using AndroidX.RecyclerView.Widget;

namespace Android.Framework.Core.UIKit
{
    public class UIRecyclerViewHolder : RecyclerView.ViewHolder
    {
        public UIRecyclerViewHolder(Android.Views.View view) : base(view) { }

        public UIRecyclerViewHolder(System.IntPtr java_reference, Android.Runtime.JniHandleOwnership transfer) : base(java_reference, transfer) { }


        public virtual void OnViewAttachedToWindow() {}

        public virtual void OnViewDetachedFromWindow() {}

        public virtual void OnViewRecycled() {}
    }
}
