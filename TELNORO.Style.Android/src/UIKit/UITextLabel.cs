/*
 * A TextView that applies the default font in every constructor and raises SelectedChanged when
 * its selected state changes.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace TELNORO.Style.Android.UIKit
{
    public class UITextLabel : TextView
    {
        public event EventHandler SelectedChanged;

        /// <summary>
        /// The old base value is compared with the new one, so SelectedChanged fires only on a real
        /// change; setting true twice in a row raises it once.
        /// </summary>
        public override bool Selected
        {
            get => base.Selected;

            set
            {
                bool oldValue = base.Selected;
                base.Selected = value;
                if (oldValue != value)
                {
                    SelectedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// This constructor calls FontDefault without a size, while every other constructor passes
        /// 14.
        /// </summary>
        public UITextLabel(Context context) : base(context)
        {
            this.FontDefault();
        }

        public UITextLabel(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.FontDefault(14);
        }

        public UITextLabel(Context context, IAttributeSet attrs, int def_style_attr) : base(context, attrs, def_style_attr)
        {
            this.FontDefault(14);
        }

        public UITextLabel(Context context, IAttributeSet attrs, int def_style_attr, int def_style_res) : base(context, attrs, def_style_attr, def_style_res)
        {
            this.FontDefault(14);
        }

        protected UITextLabel(IntPtr reference, JniHandleOwnership transfer) : base(reference, transfer)
        {
            this.FontDefault(14);
        }
    }
}
