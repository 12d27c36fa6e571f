/*
 * A RecyclerView that raises OnViewSizeChanged with the new and old dimensions whenever its size
 * changes, after the base handling has run.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using System;

namespace Android.Framework.Core.UIKit
{
    public class UIRecyclerView : RecyclerView, IUIView
    {
        public event UIViewOnSizeChangedDelegate OnViewSizeChanged;

        public UIRecyclerView(Context context) : base(context) { }

        public UIRecyclerView(Context context, IAttributeSet attr_set) : base(context, attr_set) { }

        public UIRecyclerView(Context context, IAttributeSet attr_set, int def_style_attr) : base(context, attr_set, def_style_attr) { }

        /// <summary>
        /// Called by the Android binding runtime when it wraps an existing Java instance; transfer
        /// states who owns the JNI reference.
        /// </summary>
        protected UIRecyclerView(IntPtr java_reference, JniHandleOwnership transfer) : base(java_reference, transfer) { }

        protected override void OnSizeChanged(int width, int height, int old_width, int old_height) {
            base.OnSizeChanged(width, height, old_width, old_height);
            OnViewSizeChanged?.Invoke(this, width, height, old_width, old_height);
        }
    }
}
