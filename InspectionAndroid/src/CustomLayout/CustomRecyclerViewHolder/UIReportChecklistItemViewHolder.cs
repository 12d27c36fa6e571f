using System;
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Graphics;
using Android.Text;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Mobile.Inspection;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using InspectionAndroid.Controllers;

namespace InspectionAndroid.CustomLayout.CustomRecyclerViewHolder
{
    /// <summary>
    /// Row for one checklist item: a stripe in the colour of the item's category at the left
    /// edge, the item code with the category's name at the right, the description below, and a
    /// separator along the bottom edge. This plain form is the loose item's row; the nested
    /// classes add the info button and the answers.
    /// </summary>
    public class UIReportChecklistItemViewHolder : TELNORO.Style.Android.UIKit.UIBaseRecyclerViewHolder
    {
        public const int ContentTextSize = 14;

        public static readonly int PaddingX = UIReportChecklistViewHolder.PaddingX;
        public static readonly int PaddingY = UIReportChecklistViewHolder.PaddingY;
        public static readonly int ItemSpacingX = 10.ToDp();
        public static readonly int ItemSpacingY = 5.ToDp();
        public static readonly int CategoryWidth = 5.ToDp();

        public static readonly Color ContentTextColor = UITheme.Color.Content.Cell.Text;
        public static readonly Color SubtitleTextColor = UITheme.Color.Table.Cell.Subtitle;

        private View _CategoryView;
        private ConstraintLayout _ContentContainer;
        private UITextLabel _TitleLabel, _CategoryLabel, _DescriptionLabel;
        private UISeparator _Separator;

        private int _CategoryPosition = -1;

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
        /// The item's INPUT_CATEGORY_INDEX: its position in ReportChecklist.CategoryList, or -1
        /// while no category is chosen. The colours are the checklist overview's, which keeps the
        /// colour of "not completed" at index 0 of CategoryColors and each category one place
        /// after its index; an item without a category shows no name.
        /// </summary>
        public virtual int CategoryPosition
        {
            get => _CategoryPosition;
            set
            {
                _CategoryPosition = value;

                var color = ReportChecklistController.CategoryColors[value + 1];
                _CategoryView.SetBackgroundColor(color);
                _CategoryLabel.SetTextColor(color);
                _CategoryLabel.Text = value == -1 ? null : ReportChecklist.CategoryList[value];
            }
        }

        /// <summary>
        /// Receives the adapter position and the row's view, which the long-press menu of the
        /// subclass anchors to.
        /// </summary>
        public virtual Action<int, View> ItemClickHandler { get; set; }

        public UIReportChecklistItemViewHolder(Context context)
            : base(context) {}

        protected override void InitLayout(Context context, ConstraintLayout view)
        {
            _CategoryView = new View(context);
            _ContentContainer = new ConstraintLayout(context);
            _TitleLabel = new UITextLabel(context);
            _CategoryLabel = new UITextLabel(context);
            _DescriptionLabel = new UITextLabel(context);
            _Separator = new UISeparator(context);

            view.SetWidthMatchParentHeightWrapContent();
            view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(UITheme.Color.Content.Cell.Background, UITheme.Color.Button.Ripple);

            _ContentContainer.SetPadding(PaddingX, PaddingY);

            _TitleLabel.FontDefaultBold(ContentTextSize);
            _TitleLabel.SetSingleLine(true);
            _TitleLabel.SetTextColor(UITheme.Color.Theme);
            _TitleLabel.Ellipsize = TextUtils.TruncateAt.End;

            _CategoryLabel.FontDefaultBold(ContentTextSize);
            _CategoryLabel.SetSingleLine(true);
            _CategoryLabel.SetPaddingLeft(ItemSpacingX);

            _DescriptionLabel.FontDefault(ContentTextSize);
            _DescriptionLabel.SetTextColor(ContentTextColor);

            _ContentContainer.AddView(_TitleLabel, _CategoryLabel, _DescriptionLabel);

            view.AddView(_CategoryView, _ContentContainer, _Separator);

            CategoryPosition = -1;
        }

        protected override void InitConstraint()
        {
            _CategoryView.Id = 101;
            _ContentContainer.Id = 102;
            _TitleLabel.Id = 103;
            _CategoryLabel.Id = 104;
            _DescriptionLabel.Id = 105;
            _Separator.Id = 106;

            // A height of 0 between the container's top and bottom lets the stripe follow the
            // row's height as the text wraps.
            _CategoryView.SetLayoutParams<ConstraintLayout.LayoutParams>(CategoryWidth, 0).LeftToLeft(ItemView).TopToTop(_ContentContainer)
                .BottomToBottom(_ContentContainer);

            _ContentContainer.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToRight(_CategoryView).TopToTop(ItemView).RightToRight(ItemView);

            _CategoryLabel.SetWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_ContentContainer).RightToRight(_ContentContainer);

            _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(_ContentContainer).TopToTop(_ContentContainer).RightToLeft(_CategoryLabel);

            _DescriptionLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(_ContentContainer).TopToBottom(_TitleLabel).RightToRight(_ContentContainer);
            _DescriptionLabel.SetMarginTop(ItemSpacingY);

            _Separator.SetLayoutParams().LeftToLeft(ItemView).TopToBottom(_ContentContainer).RightToRight(ItemView);
        }

        protected override void InitEvent()
        {
            // The whole row takes the tap; taps while the row has no adapter position are
            // ignored.
            ItemView.Click += (s, e) =>
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    ItemClickHandler?.Invoke(AdapterPosition, ItemView);
                }
            };
        }

        /// <summary>
        /// Adds the answer's rating under the description: the expanded row of a loose item, shown
        /// while the checklist displays answers.
        /// </summary>
        public class UILooseItemExpandViewHolder : UIReportChecklistItemViewHolder
        {
            private UITextLabel _RatingTitleLabel, _RatingLabel;

            public virtual string RatingText
            {
                get => _RatingLabel.Text;
                set => _RatingLabel.Text = value;
            }

            public UILooseItemExpandViewHolder(Context context)
                : base(context) {}

            protected override void InitLayout(Context context, ConstraintLayout view)
            {
                base.InitLayout(context, view);

                _RatingTitleLabel = NewAnswerTitleLabel(context, "Rating");
                _RatingLabel = NewAnswerLabel(context);

                _ContentContainer.AddView(_RatingTitleLabel, _RatingLabel);
            }

            protected override void InitConstraint()
            {
                base.InitConstraint();

                _RatingTitleLabel.Id = 111;
                _RatingLabel.Id = 112;

                ConstrainAnswer(_RatingTitleLabel, _RatingLabel, _DescriptionLabel, _ContentContainer);
            }
        }

        /// <summary>
        /// A small grey title such as "Rating" above an answer.
        /// </summary>
        private static UITextLabel NewAnswerTitleLabel(Context context, string text)
        {
            var label = new UITextLabel(context);

            label.FontDefault(12);
            label.SetTextColor(SubtitleTextColor);
            label.Text = text;

            return label;
        }

        private static UITextLabel NewAnswerLabel(Context context)
        {
            var label = new UITextLabel(context);

            label.FontDefault(ContentTextSize);
            label.SetTextColor(ContentTextColor);

            return label;
        }

        /// <summary>
        /// Puts an answer's title under the view above it and the answer under its title, both
        /// across the content container.
        /// </summary>
        private static void ConstrainAnswer(UITextLabel title, UITextLabel answer, View above, ConstraintLayout container)
        {
            title.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(container).TopToBottom(above).RightToRight(container);
            title.SetMarginTop(ItemSpacingY * 2);

            answer.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(container).TopToBottom(title).RightToRight(container);
        }

        /// <summary>
        /// The row of an item of the checklist: the plain row with an info button at the right,
        /// a "Major" mark for major items, and a long press that opens the quick answers.
        /// </summary>
        public class UIWithInfoViewHolder : UIReportChecklistItemViewHolder
        {
            private UITextLabel _MajorLabel;
            private UITextButton _InfoBtn;

            public virtual bool IsMajor
            {
                get => _MajorLabel.Visibility == ViewStates.Visible;
                set => _MajorLabel.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }

            /// <summary>
            /// Receives the adapter position and the row's view, for the menu to anchor to.
            /// </summary>
            public virtual Action<int, View> ItemLongClickHandler { get; set; }

            public virtual Action<int> InfoClickHandler { get; set; }

            public UIWithInfoViewHolder(Context context)
                : base(context) {}

            protected override void InitLayout(Context context, ConstraintLayout view)
            {
                base.InitLayout(context, view);

                _MajorLabel = UIThemeLabel.RectangleSmall(context, Color.White, UITheme.Color.Danger);
                _InfoBtn = UIThemeButton.TransparentThemeLightOvalIcon(context, UITheme.TextIcon.FontAwesome.INFO_CIRCLE);

                _MajorLabel.Text = "Major";
                _MajorLabel.Visibility = ViewStates.Gone;

                _ContentContainer.AddView(_MajorLabel, _InfoBtn);
            }

            protected override void InitConstraint()
            {
                base.InitConstraint();

                _MajorLabel.Id = 107;
                _InfoBtn.Id = 108;

                // New layout params replace the base ones: from the right the title row holds the
                // info button, the category's name and the major mark, and the title stops
                // before them.
                _InfoBtn.LayoutTransform<ConstraintLayout.LayoutParams>().TopToTop(_ContentContainer).RightToRight(_ContentContainer);

                _CategoryLabel.SetWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_ContentContainer).RightToLeft(_InfoBtn);

                _MajorLabel.SetWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_ContentContainer).RightToLeft(_CategoryLabel);
                _MajorLabel.SetMarginLeft(ItemSpacingX);

                _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(_ContentContainer).TopToTop(_ContentContainer).RightToLeft(_MajorLabel);

                _DescriptionLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(_ContentContainer).TopToBottom(_TitleLabel).RightToLeft(_InfoBtn);
                _DescriptionLabel.SetMarginTop(ItemSpacingY);
            }

            protected override void InitEvent()
            {
                base.InitEvent();

                ItemView.LongClick += (s, e) =>
                {
                    if (AdapterPosition != RecyclerView.NoPosition)
                    {
                        ItemLongClickHandler?.Invoke(AdapterPosition, ItemView);
                    }
                };

                _InfoBtn.Click += (s, e) =>
                {
                    if (AdapterPosition != RecyclerView.NoPosition)
                    {
                        InfoClickHandler?.Invoke(AdapterPosition);
                    }
                };
            }

            /// <summary>
            /// Adds the answer's rating and comment under the description: the expanded row of an
            /// item of the checklist, shown while the checklist displays answers.
            /// </summary>
            public class UILabelExpandViewHolder : UIWithInfoViewHolder
            {
                private UITextLabel _RatingTitleLabel, _RatingLabel, _CommentTitleLabel, _CommentLabel;

                public virtual string RatingText
                {
                    get => _RatingLabel.Text;
                    set => _RatingLabel.Text = value;
                }

                public virtual string CommentText
                {
                    get => _CommentLabel.Text;
                    set => _CommentLabel.Text = value;
                }

                public UILabelExpandViewHolder(Context context)
                    : base(context) {}

                protected override void InitLayout(Context context, ConstraintLayout view)
                {
                    base.InitLayout(context, view);

                    _RatingTitleLabel = NewAnswerTitleLabel(context, "Rating");
                    _RatingLabel = NewAnswerLabel(context);
                    _CommentTitleLabel = NewAnswerTitleLabel(context, "Comment");
                    _CommentLabel = NewAnswerLabel(context);

                    _ContentContainer.AddView(_RatingTitleLabel, _RatingLabel, _CommentTitleLabel, _CommentLabel);
                }

                protected override void InitConstraint()
                {
                    base.InitConstraint();

                    _RatingTitleLabel.Id = 111;
                    _RatingLabel.Id = 112;
                    _CommentTitleLabel.Id = 113;
                    _CommentLabel.Id = 114;

                    ConstrainAnswer(_RatingTitleLabel, _RatingLabel, _DescriptionLabel, _ContentContainer);
                    ConstrainAnswer(_CommentTitleLabel, _CommentLabel, _RatingLabel, _ContentContainer);
                }
            }
        }
    }
}
