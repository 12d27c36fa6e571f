/*
 * A RelativeLayout that reports each size change through OnViewSizeChanged, passing itself with
 * the new and old width and height. It offers the same constructors as its base, including the JNI
 * handle one that the binding runtime uses for existing Java instances.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace Android.Framework.Core.UIKit
{
    public class UIRelativeLayout : RelativeLayout, IUIView
    {
        public event UIViewOnSizeChangedDelegate OnViewSizeChanged;

        public UIRelativeLayout(Context context) : base(context) { }

        public UIRelativeLayout(Context context, IAttributeSet attr_set) : base(context, attr_set) { }

        public UIRelativeLayout(Context context, IAttributeSet attr_set, int def_style_attr) : base(context, attr_set, def_style_attr) { }

        public UIRelativeLayout(Context context, IAttributeSet attr_set, int def_style_attr, int def_style_res) : base(context, attr_set, def_style_attr, def_style_res) { }

        protected UIRelativeLayout(IntPtr java_reference, JniHandleOwnership transfer) : base(java_reference, transfer) { }

        /// <summary>
        /// The base class updates first, and the event is raised only when something is subscribed.
        /// </summary>
        protected override void OnSizeChanged(int width, int height, int old_width, int old_height) {
            base.OnSizeChanged(width, height, old_width, old_height);
            OnViewSizeChanged?.Invoke(this, width, height, old_width, old_height);
        }
    }
}
