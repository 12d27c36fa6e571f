/*
 * An EditText that applies the default font at size 14 in each constructor. This includes the
 * handle constructor the Xamarin runtime uses when it wraps an existing Java object, so every
 * creation path gets the same text style.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using System;

namespace TELNORO.Style.Android.UIKit
{
    public class UIEditText : EditText
    {
        public UIEditText(Context context) : base(context)
        {
            this.FontDefault(14);
        }

        public UIEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.FontDefault(14);
        }

        public UIEditText(Context context, IAttributeSet attrs, int def_style_attr) : base(context, attrs, def_style_attr)
        {
            this.FontDefault(14);
        }

        public UIEditText(Context context, IAttributeSet attrs, int def_style_attr, int def_style_res) : base(context, attrs, def_style_attr, def_style_res)
        {
            this.FontDefault(14);
        }

        protected UIEditText(IntPtr reference, JniHandleOwnership transfer) : base(reference, transfer)
        {
            this.FontDefault(14);
        }
    }
}
