/*
 * A FrameLayout that reports each size change through the OnViewSizeChanged event, with the new
 * and old width and height. It offers the same constructors as its base class, including the JNI
 * handle constructor that the Android binding runtime uses to wrap an existing Java instance.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using System;

namespace Android.Framework.Core.UIKit
{
    public class UIFrameLayout : FrameLayout, IUIView
    {
        public event UIViewOnSizeChangedDelegate OnViewSizeChanged;

        public UIFrameLayout(Context context) : base(context) { }

        public UIFrameLayout(Context context, IAttributeSet attr_set) : base(context, attr_set) { }

        public UIFrameLayout(Context context, IAttributeSet attr_set, int def_style_attr) : base(context, attr_set, def_style_attr) { }

        public UIFrameLayout(Context context, IAttributeSet attr_set, int def_style_attr, int def_style_res) : base(context, attr_set, def_style_attr, def_style_res) { }

        protected UIFrameLayout(IntPtr java_reference, JniHandleOwnership transfer) : base(java_reference, transfer) { }

        protected override void OnSizeChanged(int width, int height, int old_width, int old_height)
        {
            // The base handling runs first, so subscribers see a view that is already updated;
            // with no subscribers, nothing is raised.
            base.OnSizeChanged(width, height, old_width, old_height);
            OnViewSizeChanged?.Invoke(this, width, height, old_width, old_height);
        }
    }
}
