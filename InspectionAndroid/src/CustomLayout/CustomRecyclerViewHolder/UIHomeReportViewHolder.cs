using System;

using Android.Content;
using Android.Text;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.CardView.Widget;

using Android.Framework.Core.Extension;

using TELNORO.Style.Android.UIKit;
using TELNORO.Style.Android;

namespace InspectionAndroid.CustomLayout.CustomRecyclerViewHolder
{
    /// <summary>
    /// Fixed-height tile for one audit/inspection report on the home screen: type and date on the
    /// first row, then port and auditor, and at the bottom the finding count, the completed items
    /// and the completion bar. UIHomeReportEventViewHolder takes its sizes and text colour from
    /// here, so both tiles line up in the same horizontal list.
    /// </summary>
    public class UIHomeReportViewHolder : UIBaseRecyclerViewHolder
    {
        public const int
            ContentTextSize = 14
        ;

        public static readonly int
            Height = AndroidUtilities.ToDp(180),
            PaddingX = AndroidUtilities.ToDp(20),
            PaddingY = AndroidUtilities.ToDp(20),
            ItemSpacingX = AndroidUtilities.ToDp(10),
            ItemSpacingY = AndroidUtilities.ToDp(10)
        ;
        public static readonly Color
            ContentTextColor = Color.Rgb(3, 98, 63)
        ;

        private ConstraintLayout _ContentContainer;

        private UITextLabel
            _TypeLabel,
            _TitleLabel,
            _DescriptionLabel,
            _DateLabel,
            _FindingLabel,
            _ItemCountLabel,
            _PercentageLabel
        ;

        private ProgressBar _PercentageBar;

        private int _FindingCount, _Percentage;

        public virtual string TypeText
        {
            get => _TypeLabel.Text;
            set => _TypeLabel.Text = value;
        }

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

        public virtual string DateText
        {
            get => _DateLabel.Text;
            set => _DateLabel.Text = value;
        }

        /// <summary>
        /// Shown as "1 Finding" or, for any other number, "N Findings".
        /// </summary>
        public virtual int FindingCount
        {
            get => _FindingCount;
            set
            {
                _FindingCount = value;
                _FindingLabel.Text = value == 1 ? "1 Finding" : $"{value} Findings";
            }
        }

        /// <summary>
        /// Completed over total items, for example "3/10", as the caller formats it.
        /// </summary>
        public virtual string ItemCountText
        {
            get => _ItemCountLabel.Text;
            set => _ItemCountLabel.Text = value;
        }

        /// <summary>
        /// 0 to 100; it fills the bar and is written beside it, for example "30%".
        /// </summary>
        public virtual int Percentage
        {
            get => _Percentage;
            set
            {
                _Percentage = value;
                _PercentageBar.Progress = value;
                _PercentageLabel.Text = $"{value}%";
            }
        }

        public virtual Action<int> ItemClickHandler
        {
            get; set;
        }

        public virtual Action<int> ItemLongClickHandler
        {
            get; set;
        }

        public UIHomeReportViewHolder(Context context) : base(new CardView(context))
        {
            InitLayout(context);
            InitConstraint();
            InitEvent();

            return;
        }

        protected override void InitLayout(Context context)
        {
            var container = (CardView)ItemView;

            _ContentContainer = new ConstraintLayout(context);

            _TypeLabel = new UITextLabel(context);
            _TitleLabel = new UITextLabel(context);
            _DescriptionLabel = new UITextLabel(context);
            _DateLabel = new UITextLabel(context);
            _FindingLabel = new UITextLabel(context);
            _ItemCountLabel = new UITextLabel(context);
            _PercentageLabel = new UITextLabel(context);
            _PercentageBar = new ProgressBar(context, null, global::Android.Resource.Attribute.ProgressBarStyleHorizontal);

            // The height is fixed like the event tile's, so the description absorbs any spare or
            // missing space.
            container.SetWidthMatchParent(Height);
            container.Background = UIThemeDrawable.SolidRectangleRippleDrawable(6, Color.Rgb(193, 240, 223));

            _ContentContainer.SetMatchParent();
            _ContentContainer.SetPadding(PaddingX, PaddingY);

            _TypeLabel.FontDefaultBold(ContentTextSize);
            _TypeLabel.SetSingleLine(true);
            _TypeLabel.SetTextColor(ContentTextColor);
            _TypeLabel.Ellipsize = TextUtils.TruncateAt.End;

            _DateLabel.FontDefault(ContentTextSize);
            _DateLabel.SetSingleLine(true);
            _DateLabel.SetTextColor(ContentTextColor);
            _DateLabel.Ellipsize = TextUtils.TruncateAt.End;

            _TitleLabel.FontDefault(ContentTextSize);
            _TitleLabel.SetSingleLine(true);
            _TitleLabel.SetTextColor(ContentTextColor);
            _TitleLabel.Ellipsize = TextUtils.TruncateAt.End;

            _DescriptionLabel.FontDefault(ContentTextSize);
            _DescriptionLabel.SetMaxLines(2);
            _DescriptionLabel.SetTextColor(ContentTextColor);
            _DescriptionLabel.Gravity = GravityFlags.Top;
            _DescriptionLabel.Ellipsize = TextUtils.TruncateAt.End;

            _FindingLabel.FontDefaultBold(ContentTextSize);
            _FindingLabel.SetSingleLine(true);
            _FindingLabel.SetTextColor(UITheme.Color.Danger);

            _ItemCountLabel.FontDefault(ContentTextSize);
            _ItemCountLabel.SetSingleLine(true);
            _ItemCountLabel.SetTextColor(ContentTextColor);

            _PercentageLabel.FontDefaultBold(ContentTextSize);
            _PercentageLabel.SetSingleLine(true);
            _PercentageLabel.SetTextColor(ContentTextColor);

            _ContentContainer.AddView(_TypeLabel, _DateLabel, _TitleLabel, _DescriptionLabel, _FindingLabel, _ItemCountLabel, _PercentageLabel, _PercentageBar);

            container.AddView(_ContentContainer);

            return;
        }

        protected override void InitConstraint()
        {
            _ContentContainer.Id = 101;
            _TypeLabel.Id = 102;
            _DateLabel.Id = 103;
            _TitleLabel.Id = 104;
            _DescriptionLabel.Id = 105;
            _FindingLabel.Id = 106;
            _ItemCountLabel.Id = 107;
            _PercentageLabel.Id = 108;
            _PercentageBar.Id = 109;

            // The type stops ItemSpacingX short of the date, so a long type is ellipsized before
            // it reaches the date.
            _TypeLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_ContentContainer).TopToTop(_ContentContainer)
                .RightToLeft(_DateLabel)
            ;
            _TypeLabel.SetMarginRight(ItemSpacingX);

            _DateLabel.SetWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_ContentContainer).RightToRight(_ContentContainer);

            _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_TypeLabel).TopToBottom(_TypeLabel)
                .RightToRight(_DateLabel)
            ;
            _TitleLabel.SetMarginTop(ItemSpacingY);

            // The bar sits on the bottom edge and the count row right above it; the description
            // fills what is left between the title and the count row.
            _PercentageBar.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_ContentContainer).RightToRight(_ContentContainer)
                .BottomToBottom(_ContentContainer)
            ;

            _FindingLabel.SetWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_ContentContainer).BottomToTop(_PercentageBar);

            _PercentageLabel.SetWrapContent<ConstraintLayout.LayoutParams>().RightToRight(_ContentContainer).BottomToTop(_PercentageBar);

            _ItemCountLabel.SetWrapContent<ConstraintLayout.LayoutParams>().RightToLeft(_PercentageLabel).BottomToTop(_PercentageBar);
            _ItemCountLabel.SetMarginRight(ItemSpacingX);

            _DescriptionLabel.SetLayoutParams<ConstraintLayout.LayoutParams>(0, 0).LeftToLeft(_TitleLabel).TopToBottom(_TitleLabel)
                .RightToRight(_TitleLabel).BottomToTop(_FindingLabel)
            ;
            _DescriptionLabel.SetMarginTop(ItemSpacingY);

            return;
        }

        protected override void InitEvent()
        {
            // The whole card is the tap target. A tap opens the checklist and a long press the
            // report's details; both are ignored while the item has no adapter position.
            ItemView.Click += (s, e) =>
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    ItemClickHandler?.Invoke(AdapterPosition);
                }

                return;
            };

            ItemView.LongClick += (s, e) =>
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    ItemLongClickHandler?.Invoke(AdapterPosition);
                }

                return;
            };

            return;
        }
    }
}
