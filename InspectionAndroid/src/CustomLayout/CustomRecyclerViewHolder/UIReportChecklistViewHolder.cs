using System;
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Graphics;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;

namespace InspectionAndroid.CustomLayout.CustomRecyclerViewHolder
{
    /// <summary>
    /// Row for one checklist level (template, group or section) or one overview category: the
    /// description on the left, the item count on the right with a check mark before it once the
    /// level is complete, and a separator along the bottom edge.
    /// </summary>
    public class UIReportChecklistViewHolder : TELNORO.Style.Android.UIKit.UIBaseRecyclerViewHolder
    {
        public const int ContentTextSize = 14;

        /// <summary>
        /// The checklist screen pads its breadcrumb bars with these, so the breadcrumbs line up
        /// with the rows below them.
        /// </summary>
        public static readonly int PaddingX = 25.ToDp();
        public static readonly int PaddingY = 15.ToDp();
        public static readonly int ItemSpacingX = 10.ToDp();

        public static readonly Color ContentTextColor = UITheme.Color.Content.Cell.Text;
        public static readonly Color CompletedColor = UITheme.Color.Success;

        private UITextLabel _DescriptionLabel, _ItemCountLabel, _CompletedLabel;
        private UISeparator _Separator;

        public virtual string DescriptionText
        {
            get => _DescriptionLabel.Text;
            set => _DescriptionLabel.Text = value;
        }

        public virtual string ItemCountText
        {
            get => _ItemCountLabel.Text;
            set => _ItemCountLabel.Text = value;
        }

        /// <summary>
        /// Write-only, like the overview's category colour it comes from.
        /// </summary>
        public virtual Color DescriptionTextColor
        {
            set => _DescriptionLabel.SetTextColor(value);
        }

        public virtual Color ItemCountTextColor
        {
            set => _ItemCountLabel.SetTextColor(value);
        }

        public virtual bool ItemCountTextBold
        {
            set
            {
                if (value) _ItemCountLabel.FontDefaultBold(ContentTextSize);
                else _ItemCountLabel.FontDefault(ContentTextSize);
            }
        }

        public virtual bool HideSeparator
        {
            get => _Separator.Visibility != ViewStates.Visible;
            set => _Separator.Visibility = value ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// A complete level shows a check mark before its count, in the success colour.
        /// </summary>
        public virtual bool IsCompleted
        {
            get => _CompletedLabel.Visibility == ViewStates.Visible;
            set => _CompletedLabel.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
        }

        public virtual Action<int> ItemClickHandler { get; set; }

        public UIReportChecklistViewHolder(Context context)
            : base(context) {}

        protected override void InitLayout(Context context, ConstraintLayout view)
        {
            _DescriptionLabel = new UITextLabel(context);
            _ItemCountLabel = new UITextLabel(context);
            _CompletedLabel = new UITextLabel(context);
            _Separator = new UISeparator(context);

            view.SetWidthMatchParentHeightWrapContent();
            view.SetPadding(PaddingX, PaddingY, PaddingX, 0);
            view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(UITheme.Color.Content.Cell.Background, UITheme.Color.Button.Ripple);

            _DescriptionLabel.FontDefault(ContentTextSize);
            _DescriptionLabel.SetTextColor(ContentTextColor);
            _DescriptionLabel.SetPaddingBottom(PaddingY);

            _ItemCountLabel.FontDefault(ContentTextSize);
            _ItemCountLabel.SetSingleLine(true);
            _ItemCountLabel.SetTextColor(ContentTextColor);
            _ItemCountLabel.SetPaddingLeft(ItemSpacingX);

            _CompletedLabel.FontAwesomeFreeSolid(ContentTextSize);
            _CompletedLabel.SetTextColor(CompletedColor);
            _CompletedLabel.SetPaddingLeft(ItemSpacingX);
            _CompletedLabel.Text = UITheme.TextIcon.FontAwesome.CHECK_CIRCLE;
            _CompletedLabel.Visibility = ViewStates.Gone;

            view.AddView(_DescriptionLabel, _CompletedLabel, _ItemCountLabel, _Separator);
        }

        protected override void InitConstraint()
        {
            _DescriptionLabel.Id = 101;
            _CompletedLabel.Id = 102;
            _ItemCountLabel.Id = 103;
            _Separator.Id = 104;

            // The count keeps the right edge and the check mark sits before it; the description
            // wraps in what is left, so a long description never pushes the count away.
            _ItemCountLabel.SetWrapContent<ConstraintLayout.LayoutParams>().TopToTop(ItemView).RightToRight(ItemView);

            _CompletedLabel.SetWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_ItemCountLabel).RightToLeft(_ItemCountLabel);

            _DescriptionLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(ItemView).TopToTop(ItemView).RightToLeft(_CompletedLabel);

            _Separator.SetLayoutParams().LeftToLeft(ItemView).TopToBottom(_DescriptionLabel).RightToRight(ItemView);
        }

        protected override void InitEvent()
        {
            // The whole row takes the tap; taps while the row has no adapter position are
            // ignored.
            ItemView.Click += delegate
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    ItemClickHandler?.Invoke(AdapterPosition);
                }
            };
        }
    }
}
