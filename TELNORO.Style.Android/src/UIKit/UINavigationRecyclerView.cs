/*
 * Shows a horizontal row of titles, each followed by a separator except the last, and each entry
 * can be enabled or disabled and tapped. The row takes its count, titles and enabled flags from
 * delegates the caller sets, and binds them into UINavigationViewHolder rows through one adapter.
 * Taps come back through ItemClickHandler with the adapter position. NotifyDataSetChanged must be
 * called after the delegates' answers change.
 */
using Android.Content;
using Android.Content.Res;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using System;
using AndroidLayout = Android.Framework.Core.Extension.AndroidLayout;

namespace TELNORO.Style.Android.UIKit
{
    public class UINavigationRecyclerView : RecyclerView
    {
        private UIRecyclerViewAdapter _Adapter;
        /// <summary>
        /// Forwards to the adapter; binding calls it without a null check, so it must be set before
        /// any item binds.
        /// </summary>
        public UIRecyclerViewAdapterItemCountDelegate ItemCountDelegate { get => _Adapter.ItemCountDelegate; set => _Adapter.ItemCountDelegate = value; }
        public Func<int, string> GetTitleDelegate { get; set; }
        public Func<int, bool> ItemEnabledDelegate { get; set; }
        public Action<int> ItemClickHandler { get; set; }
        public UINavigationRecyclerView(Context context) : base(context)
        {
            SetLayoutManager(new LinearLayoutManager(context) { Orientation = Horizontal });
            SetItemAnimator(new DefaultItemAnimator());
            SetAdapter(_Adapter = new UIRecyclerViewAdapter());


            // Turns off focus and split touch handling for the list itself; HasFixedSize tells the
            // RecyclerView that adapter changes do not change its own size.
            FocusableInTouchMode = Focusable = MotionEventSplittingEnabled = false;
            HasFixedSize = true;

            // Every row is a UINavigationViewHolder, whatever the view type.
            _Adapter.OnCreateViewHolderDelegate = (v, t) => new UINavigationViewHolder(context);
            _Adapter.OnViewHolderBinding += Adapter_OnViewHolderBinding;
        }

        private void Adapter_OnViewHolderBinding(ViewHolder view, int position)
        {
            if (view is UINavigationViewHolder holder)
            {
                holder.ItemClickHandler = ViewHolder_ItemClickHandler;
                holder.TitleText = GetTitleDelegate?.Invoke(position);
                // Without ItemEnabledDelegate every item is disabled, and disabled titles show
                // black and raise no click.
                holder.Enabled = ItemEnabledDelegate?.Invoke(position) ?? false;
                // The separator follows every item but the last: with a count of 3, positions 0
                // and 1 show it and position 2 hides it.
                holder.HasSeparator = position != ItemCountDelegate.Invoke() - 1;
            }
        }

        public virtual void NotifyDataSetChanged()
        {
            _Adapter.NotifyDataSetChanged();
        }

        private void ViewHolder_ItemClickHandler(int position)
        {
            ItemClickHandler?.Invoke(position);
        }

        public class UINavigationViewHolder : UIBaseRecyclerViewHolder
        {
            public const int ContentTextSize = 14;
            private UITextLabel _TitleLabel;
            private UITextLabel _SeparatorLabel;

            public virtual string TitleText { get => _TitleLabel.Text; set => _TitleLabel.Text = value; }

            /// <summary>
            /// Enabled lives on the title label, which drives both its state colors and whether its
            /// click fires.
            /// </summary>
            public override bool Enabled { get => _TitleLabel.Enabled; set => _TitleLabel.Enabled = value; }

            public virtual bool HasSeparator { get => _SeparatorLabel.Visibility == ViewStates.Visible; set => _SeparatorLabel.Visibility = value ? ViewStates.Visible : ViewStates.Gone; }
            public virtual Action<int> ItemClickHandler { get; set; }
            public UINavigationViewHolder(Context context) : base(context)
            {

            }

            protected override void InitLayout(Context context, ConstraintLayout view)
            {
                _SeparatorLabel = new UITextLabel(context);
                _TitleLabel = new UITextLabel(context);

                view.SetWrapContent();

                _TitleLabel.FontDefault(ContentTextSize);
                // Pressed and focused titles use the selected button color, enabled ones the
                // normal button color, and disabled ones black.
                _TitleLabel.SetTextColor(new UIColorState(UITheme.Color.Button.BackgroundSelected, UIControlState.Pressed)
                                                                        .SetColor(UITheme.Color.Button.BackgroundSelected, UIControlState.Focused)
                                                                        .SetColor(UITheme.Color.Button.Background, UIControlState.Enabled)
                                                                        .SetColor(Color.Black, UIControlState.Disabled));

                _SeparatorLabel.FontDefault(ContentTextSize);
                _SeparatorLabel.SetTextColor(Color.Black);
                _SeparatorLabel.Text = "  /  ";

                view.AddView(_SeparatorLabel, _TitleLabel);
            }

            protected override void InitConstraint()
            {
                // Distinct ids are needed so the separator's constraint can refer to the title
                // label.
                _TitleLabel.Id = 101;
                _SeparatorLabel.Id = 102;

                _TitleLabel.SetWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(ItemView).TopToTop(ItemView);
                // The separator sits to the right of the title on the same top line, so the order
                // the views were added in InitLayout does not affect placement.
                _SeparatorLabel.SetWrapContent<ConstraintLayout.LayoutParams>().LeftToRight(_TitleLabel).TopToTop(_TitleLabel);
            }

            protected override void InitEvent()
            {
                _TitleLabel.Click += (s, e) =>
                {
                    // Ignores taps while the holder has no adapter position, such as during
                    // removal, so no stale position is reported.
                    if (AdapterPosition != NoPosition)
                        ItemClickHandler?.Invoke(AdapterPosition);
                };
            }
        }
    }
}
