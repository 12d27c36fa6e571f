using System;
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;

namespace InspectionAndroid.CustomLayout.CustomRecyclerViewHolder
{
    /// <summary>
    /// Section header of a filtered checklist: the section's path on the left and an expander
    /// arrow on the right. A tap opens or closes the section.
    /// </summary>
    public class UIReportChecklistNavigationViewHolder : TELNORO.Style.Android.UIKit.UIBaseRecyclerViewHolder
    {
        public const int ContentTextSize = 14;

        public static readonly int PaddingX = UIReportChecklistViewHolder.PaddingX;
        public static readonly int PaddingY = UIReportChecklistViewHolder.PaddingY;
        public static readonly int ItemSpacingX = UIReportChecklistViewHolder.ItemSpacingX;

        private UITextLabel _DescriptionLabel;
        private UITextButton _ExpanderBtn;

        public virtual string DescriptionText
        {
            get => _DescriptionLabel.Text;
            set => _DescriptionLabel.Text = value;
        }

        /// <summary>
        /// True while the section is open; the arrow glyph follows it.
        /// </summary>
        public virtual bool ItemSelected
        {
            get => _ExpanderBtn.Selected;
            set => _ExpanderBtn.Selected = value;
        }

        public virtual Action<int, bool> SelectedChangedHandler { get; set; }

        public UIReportChecklistNavigationViewHolder(Context context)
            : base(context) {}

        protected override void InitLayout(Context context, ConstraintLayout view)
        {
            _DescriptionLabel = new UITextLabel(context);
            _ExpanderBtn = UIThemeButton.Expander(context);

            view.SetWidthMatchParentHeightWrapContent();
            view.SetPadding(PaddingX, PaddingY);
            view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(UITheme.Color.Table.Background, UITheme.Color.Button.Ripple);

            _DescriptionLabel.FontDefaultBold(ContentTextSize);
            _DescriptionLabel.SetTextColor(UITheme.Color.Theme);
            _DescriptionLabel.SetPaddingRight(ItemSpacingX);
            _DescriptionLabel.Gravity = GravityFlags.CenterVertical;

            view.AddView(_DescriptionLabel, _ExpanderBtn);
        }

        protected override void InitConstraint()
        {
            _DescriptionLabel.Id = 101;
            _ExpanderBtn.Id = 102;

            _ExpanderBtn.SetWrapContent<ConstraintLayout.LayoutParams>().TopToTop(ItemView).RightToRight(ItemView).BottomToBottom(ItemView);

            _DescriptionLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(ItemView).TopToTop(ItemView).RightToLeft(_ExpanderBtn)
                .BottomToBottom(ItemView);
        }

        protected override void InitEvent()
        {
            ItemView.Click += delegate
            {
                // -1 is RecyclerView's no-position value, seen when the holder is no longer bound
                // to an adapter row.
                if (AdapterPosition == RecyclerView.NoPosition) return;

                // The arrow flips before the handler runs, so the handler receives the new state
                // and the row shows it without waiting for a rebind.
                ItemSelected = !ItemSelected;
                SelectedChangedHandler?.Invoke(AdapterPosition, ItemSelected);
            };
        }
    }
}
