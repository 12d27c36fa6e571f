/*
 * Models a list item that only draws a horizontal separator line and holds no input value. It
 * supplies its own view holder type for the shared input adapters, and binding does nothing
 * because the separator has no state to show.
 */
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Graphics;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android.UIKit;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    public class Separator : InputData
    {
        /// <summary>
        /// Adapters create a holder by taking the first item whose type id matches, so 50 keeps
        /// separators apart from the other input types.
        /// </summary>
        public override int ItemTypeId => 50;

        public override UIInputViewHolder OnCreateViewHolder(Android.Views.ViewGroup view)
        {
            return new UISeparatorViewHolder(view.Context);
        }

        /// <summary>
        /// Both full binds (null name) and property binds are ignored, since nothing in the view
        /// depends on model state.
        /// </summary>
        public override void OnViewHolderBinding(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder view, string property_name)
        {
        }

        public class UISeparatorViewHolder : UIInputViewHolder
        {
            private UISeparator _Separator;

            public UISeparatorViewHolder(Android.Content.Context context) : base(context)
            {
            }

            protected override void InitLayout(Android.Content.Context context, AndroidX.ConstraintLayout.Widget.ConstraintLayout view)
            {
                view.SetWidthMatchParentHeightWrapContent();
                view.SetBackgroundColor(Color.Transparent);
                view.AddView(_Separator = new UISeparator(context));
            }

            protected override void InitConstraint()
            {
                // The separator needs an id so that the constraints below can attach it to the
                // item view's left, top and right edges.
                _Separator.Id = 101;
                UISeparator.SetLayoutParams(_Separator)
                           .LeftToLeft(ItemView)
                           .TopToTop(ItemView)
                           .RightToRight(ItemView);
            }
        }
    }
}
