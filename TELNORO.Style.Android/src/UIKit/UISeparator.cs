/*
 * Draws a thin horizontal rule in the theme border colour, either with its own sizing or with
 * ConstraintLayout parameters from SetLayoutParams.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using AndroidX.ConstraintLayout.Widget;
using Android.Util;
using Android.Views;
using Android.Framework.Core.Extension;

namespace TELNORO.Style.Android.UIKit
{
    public class UISeparator : View
    {
        public UISeparator(Context context) : base(context)
        {
            Initial();
        }

        public UISeparator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initial();
        }

        public UISeparator(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initial();
        }

        public UISeparator(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initial();
        }

        protected UISeparator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initial();
        }


        /// <summary>
        /// Every constructor runs this, including the JNI handle one, so each instance gets the
        /// same size and colour.
        /// </summary>
        private void Initial()
        {
            this.SetDpWidthMatchParent(2);
            SetBackgroundColor(UITheme.Color.Border);
        }

        /// <summary>
        /// Replaces the view's layout parameters with ConstraintLayout ones of width 0 and height
        /// 2dp. In a ConstraintLayout a width of 0 makes the width follow the view's constraints,
        /// so the caller must constrain both sides. The new parameters are returned for further
        /// setup.
        /// </summary>
        public static ConstraintLayout.LayoutParams SetLayoutParams(UISeparator view)
        {
            return view.SetLayoutParams<ConstraintLayout.LayoutParams>(0, 2.ToDp());
        }

        public ConstraintLayout.LayoutParams SetLayoutParams() => SetLayoutParams(this);
    }
}
