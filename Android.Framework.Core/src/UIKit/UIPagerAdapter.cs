/*
 * A ViewPager adapter whose page count and page creation come from assignable delegates. Without
 * them it reports zero pages and creates nothing.
 */
using Android.Content;
using AndroidX.ViewPager.Widget;
using System;

namespace Android.Framework.Core.UIKit
{
    public class UIPagerAdapter : PagerAdapter
    {
        public Func<int> CountDelegate { get; set; }

        public UIPagerAdapterInstantiateItemDelegate InstantiateItemDelegate { get; set; }

        public override int Count => CountDelegate?.Invoke() ?? 0;

        public override Java.Lang.Object InstantiateItem(Android.Views.ViewGroup view, int position) {
            return InstantiateItemDelegate?.Invoke(view, position);
        }

        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object obj) {
            // A page is identified by its view, so InstantiateItemDelegate must return the page
            // view itself for ViewPager to match it.
            return view == obj;
        }

        public override void DestroyItem(Android.Views.ViewGroup view, int position, Java.Lang.Object obj) {
            // The cast relies on the page object being its view, the same rule IsViewFromObject
            // uses.
            view.RemoveView((Android.Views.View)obj);
        }
    }
}
