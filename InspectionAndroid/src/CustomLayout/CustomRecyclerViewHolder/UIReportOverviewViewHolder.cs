/*
 * Builds the report-list card and passes its taps back to the adapter by position. The constructor
 * wraps a new LinearLayout as the item view, then calls InitLayout, InitConstraint and InitEvent
 * in that order. The first creates and styles every view and nests them as LinearLayout, CardView,
 * ConstraintLayout and labels; the second gives each view an id and anchors it; the third hooks
 * the clicks. The adapter fills the card through the setters, and FindingCount and Percentage keep
 * their numbers in fields so the getters return them without reading label text back.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Text;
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
    /// Card for one audit/inspection report in the report list: type and date on the first row
    /// with the info button at the right, then port and auditor, then the finding count, the
    /// completed items and the completion bar. The card sits in a full-width LinearLayout, the way
    /// the finding cards do.
    /// </summary>
    public class UIReportOverviewViewHolder : UIBaseRecyclerViewHolder
    {
        public const int
            ContentTextSize = 14
        ;

        /// <summary>
        /// Values in dp, converted to pixels once when the class loads. MarginX and MarginY are
        /// applied as padding on the outer LinearLayout, not as margins on the card.
        /// </summary>
        public static readonly int
            MarginX = AndroidUtilities.ToDp(20),
            MarginY = AndroidUtilities.ToDp(20),
            PaddingX = AndroidUtilities.ToDp(20),
            PaddingY = AndroidUtilities.ToDp(20),
            ItemSpacingX = AndroidUtilities.ToDp(10),
            ItemSpacingY = AndroidUtilities.ToDp(10),
            HeaderItemSpacingY = AndroidUtilities.ToDp(5),
            CardCornerRadius = AndroidUtilities.ToDp(3)
        ;

        /// <summary>
        /// The date and the description share the fixed subtitle grey; the type and the percentage
        /// use the theme colour instead.
        /// </summary>
        public static readonly Color
            ContentTextColor = UITheme.Color.Content.Cell.Text,
            SubtitleTextColor = Color.Rgb(118, 113, 113)
        ;

        private CardView _CardContainer;
        private ConstraintLayout _MainContainer;

        private UITextLabel
            _TypeLabel,
            _DateLabel,
            _TitleLabel,
            _DescriptionLabel,
            _FindingLabel,
            _ItemCountLabel,
            _PercentageLabel
        ;

        private UITextButton _InfoBtn;

        private ProgressBar _PercentageBar;

        /// <summary>
        /// Backing values for FindingCount and Percentage; they start at 0, but the labels stay
        /// empty until the setters run.
        /// </summary>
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
                // For example, 0 gives "0 Findings", 1 gives "1 Finding" and 3 gives "3 Findings".
                _FindingLabel.Text = value == 1 ? "1 Finding" : $"{value} Findings";
            }
        }

        /// <summary>
        /// Completed over total items, for example "12/40", as the caller formats it.
        /// </summary>
        public virtual string ItemCountText
        {
            get => _ItemCountLabel.Text;
            set => _ItemCountLabel.Text = value;
        }

        /// <summary>
        /// 0 to 100; it fills the bar and is written beside the item count, for example "30%".
        /// </summary>
        public virtual int Percentage
        {
            get => _Percentage;
            set
            {
                _Percentage = value;
                // A horizontal ProgressBar has a maximum of 100 unless it is changed, so the value
                // maps straight to the fill: 30 fills 30% of the bar. The label below writes the
                // value as it was given.
                _PercentageBar.Progress = value;
                _PercentageLabel.Text = $"{value}%";
            }
        }

        /// <summary>
        /// These handlers receive only the adapter position, unlike the checklist item rows, which
        /// also pass the row's view.
        /// </summary>
        public virtual Action<int> ItemClickHandler
        {
            get; set;
        }

        public virtual Action<int> ItemLongClickHandler
        {
            get; set;
        }

        public virtual Action<int> InfoClickHandler
        {
            get; set;
        }

        /// <summary>
        /// InitLayout casts ItemView back to LinearLayout, so the view handed to the base must stay
        /// one. The three steps run in this order because the constraints need the views that
        /// InitLayout creates, and the events need _MainContainer and _InfoBtn to exist.
        /// </summary>
        public UIReportOverviewViewHolder(Context context) : base(new LinearLayout(context))
        {
            InitLayout(context);
            InitConstraint();
            InitEvent();

            return;
        }

        protected override void InitLayout(Context context)
        {
            var container = (LinearLayout)ItemView;

            _CardContainer = new CardView(context);

            _MainContainer = new ConstraintLayout(context);

            _TypeLabel = new UITextLabel(context);
            _DateLabel = new UITextLabel(context);
            _TitleLabel = new UITextLabel(context);
            _DescriptionLabel = new UITextLabel(context);
            _FindingLabel = new UITextLabel(context);
            _ItemCountLabel = new UITextLabel(context);
            _PercentageLabel = new UITextLabel(context);
            _InfoBtn = UIThemeButton.TransparentThemeLightOvalIcon(context, UITheme.TextIcon.FontAwesome.INFO_CIRCLE);
            // The three-argument constructor with the horizontal style attribute gives a bar; the
            // plain constructor would give an indeterminate spinner.
            _PercentageBar = new ProgressBar(context, null, global::Android.Resource.Attribute.ProgressBarStyleHorizontal);

            container.SetWidthMatchParentHeightWrapContent();
            // Padding on the outer layout keeps the card away from the list's sides. Only the
            // bottom is padded, so consecutive cards end up MarginY apart.
            container.SetPaddingX(MarginX);
            container.SetPaddingBottom(MarginY);
            container.SetGravity(GravityFlags.CenterHorizontal);

            _CardContainer.SetWidthMatchParentHeightWrapContent();
            _CardContainer.SetCardBackgroundColor(UITheme.Color.Content.Cell.Background);
            // The corner radius value also serves as elevation, as on the finding cards.
            _CardContainer.Elevation = _CardContainer.CardElevation = _CardContainer.Radius = CardCornerRadius;

            _MainContainer.SetWidthMatchParentHeightWrapContent();
            _MainContainer.SetPadding(PaddingX, PaddingY);
            // The ripple sits on the inner container, the same view InitEvent listens on, so the
            // feedback appears where the tap lands.
            _MainContainer.Background = UIThemeDrawable.SolidRectangleRippleDrawable(UITheme.Color.Content.Cell.Background, UITheme.Color.Button.Ripple);

            _TypeLabel.FontDefaultBold(ContentTextSize);
            _TypeLabel.SetSingleLine(true);
            _TypeLabel.SetTextColor(UITheme.Color.Theme);
            _TypeLabel.Ellipsize = TextUtils.TruncateAt.End;

            _DateLabel.FontDefault(ContentTextSize);
            _DateLabel.SetSingleLine(true);
            _DateLabel.SetPaddingLeft(ItemSpacingX);
            _DateLabel.SetTextColor(SubtitleTextColor);
            _DateLabel.Ellipsize = TextUtils.TruncateAt.End;

            _TitleLabel.FontDefaultBold(ContentTextSize);
            _TitleLabel.SetSingleLine(true);
            _TitleLabel.SetTextColor(ContentTextColor);
            _TitleLabel.Ellipsize = TextUtils.TruncateAt.End;

            _DescriptionLabel.FontDefault(ContentTextSize);
            _DescriptionLabel.SetSingleLine(true);
            _DescriptionLabel.SetTextColor(SubtitleTextColor);
            _DescriptionLabel.Ellipsize = TextUtils.TruncateAt.End;

            _FindingLabel.FontDefaultBold(ContentTextSize);
            _FindingLabel.SetSingleLine(true);
            _FindingLabel.SetTextColor(UITheme.Color.Danger);

            _ItemCountLabel.FontDefault(ContentTextSize);
            _ItemCountLabel.SetSingleLine(true);
            _ItemCountLabel.SetTextColor(ContentTextColor);

            _PercentageLabel.FontDefaultBold(ContentTextSize);
            _PercentageLabel.SetSingleLine(true);
            _PercentageLabel.SetTextColor(UITheme.Color.Theme);

            // The order of AddView only sets the drawing order; placement comes entirely from
            // InitConstraint.
            _MainContainer.AddView(_TypeLabel, _DateLabel, _InfoBtn, _TitleLabel, _DescriptionLabel, _FindingLabel, _ItemCountLabel, _PercentageLabel, _PercentageBar);

            _CardContainer.AddView(_MainContainer);

            container.AddView(_CardContainer);

            return;
        }

        protected override void InitConstraint()
        {
            // Each view gets its id before any constraint names it. The anchors between the labels
            // resolve through these ids, and the values differ from one another within the card.
            _CardContainer.Id = 101;
            _MainContainer.Id = 102;

            _TypeLabel.Id = 103;
            _DateLabel.Id = 104;
            _InfoBtn.Id = 105;
            _TitleLabel.Id = 106;
            _DescriptionLabel.Id = 107;
            _FindingLabel.Id = 108;
            _ItemCountLabel.Id = 109;
            _PercentageLabel.Id = 110;
            _PercentageBar.Id = 111;

            // The info button keeps the top-right corner; the date sits left of it and the type
            // is cut with an ellipsis before the date.
            _InfoBtn.LayoutTransform<ConstraintLayout.LayoutParams>().TopToTop(_MainContainer).RightToRight(_MainContainer);

            _TypeLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_MainContainer).TopToTop(_MainContainer)
                .RightToLeft(_DateLabel)
            ;

            _DateLabel.SetWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_TypeLabel).RightToLeft(_InfoBtn);

            // The title and description stop before the info button rather than at the card's
            // edge. The description copies the title's left and right anchors, so both lines end
            // at the same place.
            _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_TypeLabel).TopToBottom(_TypeLabel)
                .RightToLeft(_InfoBtn)
            ;
            _TitleLabel.SetMarginTop(HeaderItemSpacingY);

            _DescriptionLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_TitleLabel).TopToBottom(_TitleLabel)
                .RightToRight(_TitleLabel)
            ;
            _DescriptionLabel.SetMarginTop(HeaderItemSpacingY);

            // Count row: findings on the left, items and percentage on the right, with the bar
            // spanning the card below them.
            _FindingLabel.SetWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_MainContainer).TopToBottom(_DescriptionLabel);
            // ItemSpacingY separates the count row from the header, twice the gap between the
            // header lines (10dp against 5dp).
            _FindingLabel.SetMarginTop(ItemSpacingY);

            _PercentageLabel.SetWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_FindingLabel).RightToRight(_MainContainer);

            // The item count sits left of the percentage with ItemSpacingX between them, so the
            // right end of the card reads, for example, "12/40  30%".
            _ItemCountLabel.SetWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_FindingLabel).RightToLeft(_PercentageLabel);
            _ItemCountLabel.SetMarginRight(ItemSpacingX);

            // The bar hangs from the finding label, which shares its top with the item count and
            // the percentage, so it sits under the whole count row.
            _PercentageBar.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_MainContainer).TopToBottom(_FindingLabel)
                .RightToRight(_MainContainer)
            ;
            _PercentageBar.SetMarginTop(HeaderItemSpacingY);

            return;
        }

        protected override void InitEvent()
        {
            // Taps come from the inner container, which carries the ripple. A tap opens the
            // checklist; a long press and the info button open the report's details. All of them
            // are dropped while the item has no adapter position.
            _MainContainer.Click += (s, e) =>
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    ItemClickHandler?.Invoke(AdapterPosition);
                }

                return;
            };

            _MainContainer.LongClick += (s, e) =>
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    ItemLongClickHandler?.Invoke(AdapterPosition);
                }

                return;
            };

            // The info button sits inside _MainContainer but takes its own tap, so a tap on it
            // reaches InfoClickHandler and not ItemClickHandler.
            _InfoBtn.Click += (s, e) =>
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    InfoClickHandler?.Invoke(AdapterPosition);
                }

                return;
            };

            return;
        }
    }
}
