using System;
using Android.Views;

namespace TELNORO.Style.Android.UIKit
{
    /// <summary>
    /// A click listener that hands the clicked view to an action, for SetOnClickListener.
    /// </summary>
    public class UIClickListener : Java.Lang.Object, View.IOnClickListener
    {
        private readonly Action<View> _Handler;

        public UIClickListener(Action<View> handler)
        {
            _Handler = handler;
        }

        public void OnClick(View v)
        {
            _Handler?.Invoke(v);
        }
    }
}
