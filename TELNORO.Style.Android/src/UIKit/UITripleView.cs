using Android.Content;
using Android.Framework.Core.Extension;
using Android.Views;
using Android.Widget;
using System;

namespace TELNORO.Style.Android.UIKit
{
    public class UITripleView<TFirstView, TSecondView, TThirdView> : LinearLayout where TFirstView : View where TSecondView : View where TThirdView : View
    {
        public UITripleView(Context context, TFirstView first_view, TSecondView second_view, TThirdView third_view, bool reverse = false) : base(context)
        {
            FirstView = first_view;
            SecondView = second_view;
            ThirdView = third_view;

            // As in UIDoubleView, reverse only changes the on-screen order; the three properties
            // keep their views.
            if (reverse)
            {
                this.AddView(ThirdView, SecondView, FirstView);
            }
            else
            {
                this.AddView(FirstView, SecondView, ThirdView);
            }
        }

        public TFirstView FirstView { get; }
        public TSecondView SecondView { get; }
        public TThirdView ThirdView { get; }

        public event EventHandler EnabledChanged;
        private bool _Enabled = true;
        /// <summary>
        /// EnabledChanged fires only when the value actually changes, as in UIDoubleView.
        /// </summary>
        public override bool Enabled { get => _Enabled; set { bool origin = _Enabled; base.Enabled = _Enabled = value; if (origin != value) { EnabledChanged?.Invoke(this, EventArgs.Empty); } } }
    }
}
