/*
 * A LinearLayout that can cap its measured width and height and reports size changes through
 * OnViewSizeChanged. OnMeasure passes both incoming measure specs through MeasureMaximum before
 * the base layout measures, so children are laid out within the caps. A null maximum leaves that
 * axis as the parent asked.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace Android.Framework.Core.UIKit
{
    public class UILinearLayout : LinearLayout, IUIView
    {
        public event UIViewOnSizeChangedDelegate OnViewSizeChanged;

        /// <summary>
        /// Caps in pixels for the width and height specs; null means no cap on that axis.
        /// </summary>
        public int? MaximumWidth { get; set; } = null;
        public int? MaximumHeight { get; set; } = null;

        public UILinearLayout(Context context) : base(context) { }

        public UILinearLayout(Context context, IAttributeSet attr_set) : base(context, attr_set) { }

        public UILinearLayout(Context context, IAttributeSet attr_set, int def_style_attr) : base(context, attr_set, def_style_attr) { }

        public UILinearLayout(Context context, IAttributeSet attr_set, int def_style_attr, int def_style_res) : base(context, attr_set, def_style_attr, def_style_res) { }

        protected UILinearLayout(IntPtr java_reference, JniHandleOwnership transfer) : base(java_reference, transfer) { }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => base.OnMeasure(
            MeasureMaximum(MaximumWidth, widthMeasureSpec),
            MeasureMaximum(MaximumHeight, heightMeasureSpec));

        /// <summary>
        /// Caps a measure spec at the given size and keeps its original mode, except that an
        /// unspecified spec becomes an at-most spec.
        /// </summary>
        private int MeasureMaximum(int? maximum_size, int actual_size) {
            if (!maximum_size.HasValue)
                return actual_size;

            // For example, an unspecified height spec with MaximumHeight 300 becomes AtMost 300,
            // so the content may still be smaller.
            if (MeasureSpec.GetMode(actual_size) == MeasureSpecMode.Unspecified)
                return MeasureSpec.MakeMeasureSpec(maximum_size.Value, MeasureSpecMode.AtMost);

            // The capped spec keeps the original mode, so its mode bits match actual_size.
            // Comparing the two whole ints therefore compares only their sizes. For example,
            // AtMost 500 with a cap of 300 yields AtMost 300, while Exactly 200 with a cap of 300
            // stays Exactly 200.
            int maximum = MeasureSpec.MakeMeasureSpec(maximum_size.Value, MeasureSpec.GetMode(actual_size));

            return actual_size >= maximum
                ? maximum
                : actual_size;
        }

        /// <summary>
        /// Listeners are notified after the base class has handled the change.
        /// </summary>
        protected override void OnSizeChanged(int width, int height, int old_width, int old_height) {
            base.OnSizeChanged(width, height, old_width, old_height);
            OnViewSizeChanged?.Invoke(this, width, height, old_width, old_height);
        }
    }
}
