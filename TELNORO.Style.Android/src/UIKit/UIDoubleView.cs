/*
 * Places two views in one LinearLayout, in the given order or swapped when reverse is true, and
 * keeps typed references to both. Enabled is tracked in its own field, and EnabledChanged fires
 * only when the value actually changes, so setting true twice raises nothing. The Enabled state of
 * the two child views is not changed here.
 */
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Views;
using Android.Widget;
using System;

namespace TELNORO.Style.Android.UIKit
{
    public class UIDoubleView<TFirstView, TSecondView> : LinearLayout where TFirstView : View where TSecondView : View
    {
        public UIDoubleView(Context context, TFirstView first_view, TSecondView second_view, bool reverse = false) : base(context)
        {
            if (reverse)
            {
                SecondView = second_view;
                FirstView = first_view;

                this.AddView(SecondView, FirstView);
            }
            else
            {
                FirstView = first_view;
                SecondView = second_view;

                this.AddView(FirstView, SecondView);
            }
        }

        public TFirstView FirstView { get; }
        public TSecondView SecondView { get; }

        public event EventHandler EnabledChanged;
        private bool _Enabled = true;
        public override bool Enabled { get => _Enabled; set { bool origin = _Enabled; base.Enabled = _Enabled = value; if (origin != value) { EnabledChanged?.Invoke(this, EventArgs.Empty); } } }
    }
}
