/*
 * TextView that raises events when its size changes and when its Selected property is set.
 * Selected writes the base property and passes the value just assigned to OnSelectedChanged. Size
 * events fire after the base OnSizeChanged has run.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Framework.Core.UIKit
{
    public class UITextView : TextView, IUIView
    {
        /// <summary>
        /// The event fires on every set, even when the value is unchanged.
        /// </summary>
        public override bool Selected { get { return base.Selected; } set { OnSelectedChanged(base.Selected = value); } }
        public event UIViewOnSizeChangedDelegate OnViewSizeChanged;
        public event UIViewOnSelectedChangedDelegate OnViewSelectedChanged;

        public UITextView(Context context)
            : base(context)
        {
        }

        public UITextView(Context context, IAttributeSet attr_set)
            : base(context, attr_set)
        {
        }

        public UITextView(Context context, IAttributeSet attr_set, int def_style_attr)
            : base(context, attr_set, def_style_attr)
        {
        }

        public UITextView(Context context, IAttributeSet attr_set, int def_style_attr, int def_style_res)
            : base(context, attr_set, def_style_attr, def_style_res)
        {
        }

        /// <summary>
        /// Constructor the runtime uses when wrapping an existing Java object.
        /// </summary>
        protected UITextView(System.IntPtr java_reference, JniHandleOwnership transfer)
            : base(java_reference, transfer)
        {
        }

        protected override void OnSizeChanged(int width, int height, int old_width, int old_height)
        {
            base.OnSizeChanged(width, height, old_width, old_height);

            OnViewSizeChanged?.Invoke(this, width, height, old_width, old_height);
        }

        /// <summary>
        /// Override this to react without subscribing. Keep the base call so the event is still
        /// raised.
        /// </summary>
        protected virtual void OnSelectedChanged(bool value)
        {
            OnViewSelectedChanged?.Invoke(this, value);
        }
    }
}
