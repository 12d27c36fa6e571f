/*
 * Layout-only form row that draws a single separator and holds no data. Its view holder builds the
 * separator once, and binding and reload do no work because there is nothing to update.
 */
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android.UIKit;
using System;

namespace TELNORO.Style.Android.Form.Style
{
    public class FMSeparator
        : FMData
    {
        public class UIFormSeparatorViewHolder :
            UIFormDataViewHolder
        {
            private UISeparator _Separator;

            public UIFormSeparatorViewHolder(Context context)
                : base(context)
            { }

            protected override void InitLayout(Context context, ConstraintLayout view)
            {
                view.SetWidthMatchParentHeightWrapContent();
                view.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
                view.AddView(_Separator = new UISeparator(context));
            }

            protected override void InitConstraint()
            {
                _Separator.Id = 101;
                // The ID is set first because constraints refer to views by ID; the separator is
                // then pinned to the top of the row and stretched between its left and right
                // edges.
                UISeparator.SetLayoutParams(_Separator).LeftToLeft(ItemView).TopToTop(ItemView).RightToRight(ItemView);
            }
        }

        private static readonly Type _ViewType = typeof(UIFormSeparatorViewHolder);

        public override FormStyle FormStyle => FormStyle.Layout;

        /// <summary>
        /// Differs from the 20 and 21 used by the date and edit fields.
        /// </summary>
        protected internal override int ViewTypeId => 50;
        protected internal override Type ViewType => _ViewType;

        protected internal override UIFormDataViewHolder OnCreateViewHolder(RecyclerView view, int view_type)
        {
            return new UIFormSeparatorViewHolder(view.Context);
        }

        protected internal override void OnBindViewHolder(UIFormRecyclerView form_view, ViewGroup parent_view, UIFormDataViewHolder view, global::Android.Util.Size size,
            UIPadding margin)
        { }

        /// <summary>
        /// There is no state that a change could affect, so nothing is patched.
        /// </summary>
        protected internal override bool ShouldReloadViewHolder(UIFormRecyclerView form_view, UIFormDataViewHolder view, FormViewContext context)
        {
            return false;
        }
    }
}
