/*
 * Builds one tappable row of a menu list: a single-line title across the full width, with a
 * separator below it and a ripple background on the row. InitLayout creates and styles the views,
 * InitConstraint places them by id, and InitEvent reports a tap's adapter position through
 * ItemClickHandler, which the list's owner sets.
 */
using System;
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Text;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;

namespace InspectionAndroid.CustomLayout.CustomRecyclerViewHolder
{
    /// <summary>
    /// One entry of the More Options menu: a full-width title row with a ripple and a separator
    /// along its bottom edge.
    /// </summary>
    public class UIMenuViewHolder : TELNORO.Style.Android.UIKit.UIBaseRecyclerViewHolder
    {
        public const int ContentTextSize = 18;

        /// <summary>
        /// The padding goes on the title label rather than the row. The text sits 25dp from the
        /// sides and 20dp from the top and bottom, and the row's height comes from the label.
        /// </summary>
        public static readonly int PaddingX = 25.ToDp();
        public static readonly int PaddingY = 20.ToDp();

        private UITextLabel _TitleLabel;
        private UISeparator _Separator;

        public virtual string TitleText
        {
            get => _TitleLabel.Text;
            set => _TitleLabel.Text = value;
        }

        /// <summary>
        /// Receives the row's adapter position on a tap. While it is null, a tap does nothing.
        /// </summary>
        public virtual Action<int> ItemClickHandler { get; set; }

        public UIMenuViewHolder(Context context)
            : base(context) {}

        protected override void InitLayout(Context context, ConstraintLayout view)
        {
            _TitleLabel = new UITextLabel(context);
            _Separator = new UISeparator(context);

            view.SetWidthMatchParentHeightWrapContent();
            view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(UITheme.Color.Content.Cell.Background, UITheme.Color.Button.Ripple);

            _TitleLabel.SetPadding(PaddingX, PaddingY);
            _TitleLabel.FontDefault(ContentTextSize);
            _TitleLabel.SetSingleLine(true);
            _TitleLabel.SetTextColor(UITheme.Color.Content.Cell.Text);
            // Together with SetSingleLine, a title longer than the row is cut with an ellipsis at
            // its end instead of wrapping.
            _TitleLabel.Ellipsize = TextUtils.TruncateAt.End;

            view.AddView(_TitleLabel, _Separator);
        }

        protected override void InitConstraint()
        {
            _TitleLabel.Id = 101;
            _Separator.Id = 102;

            // A width of 0 with left and right constraints makes the title span the row. This
            // needs InitLayout to have run first, since it uses the views that method creates.
            _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(ItemView).TopToTop(ItemView).RightToRight(ItemView);

            _Separator.SetLayoutParams().LeftToLeft(ItemView).TopToBottom(_TitleLabel).RightToRight(ItemView);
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
