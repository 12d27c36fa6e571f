/*
 * A text button view that behaves exactly like UITextLabel and adds no members of its own; each
 * constructor passes its arguments unchanged to the matching base constructor.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using TELNORO.Common.Utilities;

namespace TELNORO.Style.Android.UIKit
{
    public class UITextButton : UITextLabel
    {
        public UITextButton(Context context) : base(context)
        {

        }

        /// <summary>
        /// Android layout inflation calls this overload, so the button can be declared in XML.
        /// </summary>
        public UITextButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }

        public UITextButton(Context context, IAttributeSet attrs, int def_style_attr) : base(context, attrs, def_style_attr)
        {

        }

        public UITextButton(Context context, IAttributeSet attrs, int def_style_attr, int def_style_res) : base(context, attrs, def_style_attr, def_style_res)
        {

        }

        /// <summary>
        /// The Xamarin.Android runtime calls this overload when it wraps an existing Java instance
        /// in a managed object.
        /// </summary>
        protected UITextButton(IntPtr reference, JniHandleOwnership transfer) : base(reference, transfer)
        {

        }
    }

   
}
