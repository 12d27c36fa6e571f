/*
 * Builds a fixed-height home-screen card for a report event. Category and date share the top line,
 * a title sits beneath them, and the description fills the remaining height. Sizes and text colour
 * come from UIHomeReportViewHolder, so both card kinds line up. The constructor creates the views,
 * then applies the constraints, then wires the click, which reports the adapter position through
 * ItemClickHandler.
 */
using System;

using Android.Content;
using Android.Text;
using Android.Graphics;
using Android.Views;

using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.CardView.Widget;

using Android.Framework.Core.Extension;

using TELNORO.Style.Android.UIKit;
using TELNORO.Style.Android;

namespace InspectionAndroid.CustomLayout.CustomRecyclerViewHolder
{
    public class UIHomeReportEventViewHolder : UIBaseRecyclerViewHolder
    {
        public const int
            ContentTextSize = 14
        ;

        /// <summary>
        /// These values are read from UIHomeReportViewHolder, so changing them there also changes
        /// this card.
        /// </summary>
        public static readonly int
            Height = UIHomeReportViewHolder.Height,
            PaddingX = UIHomeReportViewHolder.PaddingX,
            PaddingY = UIHomeReportViewHolder.PaddingY,
            ItemSpacingX = UIHomeReportViewHolder.ItemSpacingX,
            ItemSpacingY = UIHomeReportViewHolder.ItemSpacingY
        ;
        public static readonly Color
            ContentTextColor = UIHomeReportViewHolder.ContentTextColor
        ;

        private ConstraintLayout _ContentContainer;

        private UITextLabel 
            _CategoryLabel, 
            _TitleLabel,
            _DescriptionLabel,
            _DateLabel
        ;

        public virtual string CategoryText
        {
            get => _CategoryLabel.Text;
            set => _CategoryLabel.Text = value;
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

        public virtual Action<int> ItemClickHandler
        {
            get; set;
        }

        /// <summary>
        /// The CardView created here becomes ItemView, and InitLayout casts it back to CardView.
        /// </summary>
        public UIHomeReportEventViewHolder(Context context) : base(new CardView(context))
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

            _CategoryLabel = new UITextLabel(context);
            _TitleLabel = new UITextLabel(context);
            _DescriptionLabel = new UITextLabel(context);
            _DateLabel = new UITextLabel(context);

            // Passes Height for the card's fixed size. This fixed height limits how much of the
            // description can show.
            container.SetWidthMatchParent(Height);
            container.Background = UIThemeDrawable.SolidRectangleRippleDrawable(6, Color.Rgb(223, 247, 238));

            _ContentContainer.SetMatchParent();
            _ContentContainer.SetPadding(PaddingX, PaddingY);

            _CategoryLabel.FontDefaultBold(ContentTextSize);
            _CategoryLabel.SetSingleLine(true);
            _CategoryLabel.SetTextColor(ContentTextColor);
            _CategoryLabel.Ellipsize = TextUtils.TruncateAt.End;

            _TitleLabel.FontDefault(ContentTextSize);
            _TitleLabel.SetSingleLine(true);
            _TitleLabel.SetTextColor(ContentTextColor);
            _TitleLabel.Ellipsize = TextUtils.TruncateAt.End;

            _DescriptionLabel.FontDefault(ContentTextSize);
            // The description shows up to four lines, starts at the top of the space the
            // constraints give it, and is ellipsized after that.
            _DescriptionLabel.SetMaxLines(4);
            _DescriptionLabel.SetTextColor(ContentTextColor);
            _DescriptionLabel.Gravity = GravityFlags.Top;
            _DescriptionLabel.Ellipsize = TextUtils.TruncateAt.End;

            _DateLabel.FontDefault(ContentTextSize);
            _DateLabel.SetSingleLine(true);
            _DateLabel.SetTextColor(ContentTextColor);
            _DateLabel.Ellipsize = TextUtils.TruncateAt.End;

            _ContentContainer.AddView(_CategoryLabel, _TitleLabel, _DescriptionLabel, _DateLabel);

            container.AddView(_ContentContainer);

            return;
        }

        protected override void InitConstraint()
        {
            // Constraints refer to views by id, so the ids are assigned before any constraint is
            // set and are kept distinct inside the card.
            _ContentContainer.Id = 101;
            _CategoryLabel.Id = 102;
            _TitleLabel.Id = 103;
            _DescriptionLabel.Id = 104;
            _DateLabel.Id = 105;

            // The category's right edge is tied to the date's left edge, with ItemSpacingX between
            // them, so the two stay apart on the shared top line.
            _CategoryLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_ContentContainer).TopToTop(_ContentContainer)
                .RightToLeft(_DateLabel)
            ;
            _CategoryLabel.SetMarginRight(ItemSpacingX);

            _DateLabel.SetWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_ContentContainer).RightToRight(_ContentContainer);

            // The title spans from the category's left to the date's right, ItemSpacingY below the
            // category.
            _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_CategoryLabel).TopToBottom(_CategoryLabel)
                .RightToRight(_DateLabel)
            ;
            _TitleLabel.SetMarginTop(ItemSpacingY);

            // In ConstraintLayout a size of 0 means "match constraints". The description therefore
            // stretches from below the title down to the container's bottom and fills whatever
            // height the fixed card leaves.
            _DescriptionLabel.SetLayoutParams<ConstraintLayout.LayoutParams>(0, 0).LeftToLeft(_TitleLabel).TopToBottom(_TitleLabel)
                .RightToRight(_TitleLabel).BottomToBottom(_ContentContainer)
            ;
            _DescriptionLabel.SetMarginTop(ItemSpacingY);

            return;
        }

        protected override void InitEvent()
        {
            // The whole card is the tap target, and taps are dropped while AdapterPosition is
            // NoPosition.
            ItemView.Click += (s, e) => 
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    ItemClickHandler?.Invoke(AdapterPosition);
                }

                return;
            };

            return;
        }
    }
}
