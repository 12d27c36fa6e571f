/*
 * Plain View that raises OnViewSizeChanged after the base size-change handling, passing itself
 * with the new and old width and height.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Framework.Core.UIKit
{
    public class UIView : View, IUIView
    {
        /// <summary>
        /// Subscribers get the new width and height followed by the old ones. The old values are 0
        /// when the view has just been added.
        /// </summary>
        public event UIViewOnSizeChangedDelegate OnViewSizeChanged;

        public UIView(Context context)
            : base(context)
        {
        }

        public UIView(Context context, IAttributeSet attr_set)
            : base(context, attr_set)
        {
        }

        public UIView(Context context, IAttributeSet attr_set, int def_style_attr)
            : base(context, attr_set, def_style_attr)
        {
        }

        public UIView(Context context, IAttributeSet attr_set, int def_style_attr, int def_style_res)
            : base(context, attr_set, def_style_attr, def_style_res)
        {
        }

        /// <summary>
        /// Constructor the runtime uses when wrapping an existing Java-side view instance.
        /// </summary>
        protected UIView(System.IntPtr java_reference, JniHandleOwnership transfer)
            : base(java_reference, transfer)
        {
        }

        protected override void OnSizeChanged(int width, int height, int old_width, int old_height)
        {
            // The base handling runs first, so subscribers see the view already updated.
            base.OnSizeChanged(width, height, old_width, old_height);

            OnViewSizeChanged?.Invoke(this, width, height, old_width, old_height);
        }
    }
}
