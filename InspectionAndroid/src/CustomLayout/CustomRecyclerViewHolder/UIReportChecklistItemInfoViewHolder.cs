/*
 * Builds one display-only row for a list of labelled values: a small grey title, the value below
 * it, and a separator under both. The binder fills the row through TitleText, DescriptionText and
 * DescriptionColor. No tap handler is attached.
 */
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Graphics;
using AndroidX.ConstraintLayout.Widget;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;

namespace InspectionAndroid.CustomLayout.CustomRecyclerViewHolder
{
    /// <summary>
    /// One read-only field of a checklist item's info: a small grey title above its value, with a
    /// separator along the bottom edge. The rows take no tap.
    /// </summary>
    public class UIReportChecklistItemInfoViewHolder : TELNORO.Style.Android.UIKit.UIBaseRecyclerViewHolder
    {
        public const int TitleTextSize = 12;
        public const int ContentTextSize = 14;

        public static readonly int PaddingX = 25.ToDp();
        public static readonly int PaddingY = 15.ToDp();
        public static readonly int ItemSpacingY = 5.ToDp();

        private UITextLabel _TitleLabel, _DescriptionLabel;
        private UISeparator _Separator;

        public virtual string TitleText
        {
            get => _TitleLabel.Text;
            set => _TitleLabel.Text = value;
        }

        public virtual string DescriptionText
        {
            get => _DescriptionLabel.Text;
            set => _DescriptionLabel.Text = value;
        }

        /// <summary>
        /// Write-only: the value's text colour, black unless the field gives another.
        /// </summary>
        public virtual Color DescriptionColor
        {
            // Black is applied only in InitLayout. A recycled row that is bound without setting
            // this keeps the colour of the field it showed before.
            set => _DescriptionLabel.SetTextColor(value);
        }

        public UIReportChecklistItemInfoViewHolder(Context context)
            : base(context) {}

        protected override void InitLayout(Context context, ConstraintLayout view)
        {
            _TitleLabel = new UITextLabel(context);
            _DescriptionLabel = new UITextLabel(context);
            _Separator = new UISeparator(context);

            view.SetWidthMatchParentHeightWrapContent();
            // The row has padding on its top, left and right but none at the bottom, so the
            // separator, placed last, sits on the bottom edge. The value's own bottom padding
            // makes the space above the separator, and the side padding insets it by 25dp on each
            // side.
            view.SetPadding(PaddingX, PaddingY, PaddingX, 0);
            view.SetBackgroundColor(UITheme.Color.Content.Cell.Background);

            _TitleLabel.FontDefault(TitleTextSize);
            _TitleLabel.SetTextColor(UITheme.Color.Table.Cell.Subtitle);

            _DescriptionLabel.FontDefault(ContentTextSize);
            _DescriptionLabel.SetTextColor(Color.Black);
            _DescriptionLabel.SetPaddingBottom(PaddingY);

            view.AddView(_TitleLabel, _DescriptionLabel, _Separator);
        }

        protected override void InitConstraint()
        {
            _TitleLabel.Id = 101;
            _DescriptionLabel.Id = 102;
            _Separator.Id = 103;

            _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(ItemView).TopToTop(ItemView).RightToRight(ItemView);

            // The value takes the title's left and right edges, so both wrap at the same width,
            // and it starts 5dp below the title.
            _DescriptionLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(_TitleLabel).TopToBottom(_TitleLabel).RightToRight(_TitleLabel);
            _DescriptionLabel.SetMarginTop(ItemSpacingY);

            // The separator follows the value, so the row grows taller with a value of several
            // lines and the separator stays under its last line.
            _Separator.SetLayoutParams().LeftToLeft(ItemView).TopToBottom(_DescriptionLabel).RightToRight(ItemView);
        }
    }
}
