using System;
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Text;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;

namespace InspectionAndroid.CustomLayout.CustomRecyclerViewHolder
{
    /// <summary>
    /// One database file of the Restore Database list: a radio mark, the file name, and a subtitle
    /// with the file's details or its error. A tap selects the file; the controller keeps the
    /// selection single and rebinds the rows.
    /// </summary>
    public class UIRestoreDatabaseViewHolder : TELNORO.Style.Android.UIKit.UIBaseRecyclerViewHolder
    {
        public const int TitleTextSize = 16;
        public const int ContentTextSize = 12;

        public static readonly int PaddingX = 25.ToDp();
        public static readonly int PaddingY = 15.ToDp();
        public static readonly int ItemSpacingX = 15.ToDp();
        public static readonly int ItemSpacingY = 5.ToDp();

        protected ConstraintLayout _ContentContainer;

        private UITextButton _RadioBtn;
        private UITextLabel _TitleLabel, _SubtitleLabel;
        private UISeparator _Separator;

        public virtual string TitleText
        {
            get => _TitleLabel.Text;
            set => _TitleLabel.Text = value;
        }

        public virtual string SubtitleText
        {
            get => _SubtitleLabel.Text;
            set => _SubtitleLabel.Text = value;
        }

        public virtual bool ItemSelected
        {
            get => _RadioBtn.Selected;
            set => _RadioBtn.Selected = value;
        }

        /// <summary>
        /// A disabled row (a file that could not be read) takes no tap and greys its mark and
        /// title; the buttons of a UIButtonViewHolder keep their own state.
        /// </summary>
        public override bool Enabled
        {
            get => base.Enabled;
            set => base.Enabled = _RadioBtn.Enabled = _TitleLabel.Enabled = value;
        }

        public virtual Action<int> ItemClickHandler { get; set; }

        public UIRestoreDatabaseViewHolder(Context context)
            : base(context) {}

        protected override void InitLayout(Context context, ConstraintLayout view)
        {
            _ContentContainer = new ConstraintLayout(context);
            _RadioBtn = UIThemeButton.RadioButton(context);
            _TitleLabel = new UITextLabel(context);
            _SubtitleLabel = new UITextLabel(context);
            _Separator = new UISeparator(context);

            view.SetWidthMatchParentHeightWrapContent();
            view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(UITheme.Color.Content.Cell.Background, UITheme.Color.Button.Ripple);

            _ContentContainer.SetWidthMatchParentHeightWrapContent();
            _ContentContainer.SetPadding(PaddingX, PaddingY);

            _RadioBtn.SetPaddingRight(ItemSpacingX);

            _TitleLabel.FontDefaultBold(TitleTextSize);
            _TitleLabel.SetSingleLine(true);
            _TitleLabel.SetTextColor(new UIColorState(UITheme.Color.Content.Cell.Text, UIControlState.Enabled)
                .SetColor(UITheme.Color.Disabled, UIControlState.Disabled));
            _TitleLabel.Ellipsize = TextUtils.TruncateAt.End;

            _SubtitleLabel.FontDefault(ContentTextSize);
            _SubtitleLabel.SetTextColor(UITheme.Color.Table.Cell.Subtitle);

            _ContentContainer.AddView(_RadioBtn, _TitleLabel, _SubtitleLabel);

            view.AddView(_ContentContainer, _Separator);
        }

        protected override void InitConstraint()
        {
            _ContentContainer.Id = 101;
            _RadioBtn.Id = 102;
            _TitleLabel.Id = 103;
            _SubtitleLabel.Id = 104;
            _Separator.Id = 105;

            _ContentContainer.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(ItemView).TopToTop(ItemView).RightToRight(ItemView);

            _RadioBtn.SetWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_ContentContainer).TopToTop(_ContentContainer).BottomToBottom(_ContentContainer);

            _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToRight(_RadioBtn).TopToTop(_ContentContainer).RightToRight(_ContentContainer);

            _SubtitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(_TitleLabel).TopToBottom(_TitleLabel).RightToRight(_TitleLabel);
            _SubtitleLabel.SetMarginTop(ItemSpacingY);

            _Separator.SetLayoutParams().LeftToLeft(ItemView).TopToBottom(_ContentContainer).RightToRight(ItemView);
        }

        protected override void InitEvent()
        {
            // The row does not mark itself: the controller clears the other rows, marks this one
            // and rebinds them. Taps while the row has no adapter position are ignored.
            ItemView.Click += delegate
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    ItemClickHandler?.Invoke(AdapterPosition);
                }
            };
        }

        /// <summary>
        /// The full Restore Database row: the same file row with a sync button (open the file's
        /// settings) and a delete button at its right end.
        /// </summary>
        public class UIButtonViewHolder : UIRestoreDatabaseViewHolder
        {
            private UITextButton _SyncBtn, _DeleteBtn;

            public virtual bool Syncable
            {
                get => _SyncBtn.Enabled;
                set => _SyncBtn.Enabled = value;
            }

            public virtual bool Deletable
            {
                get => _DeleteBtn.Enabled;
                set => _DeleteBtn.Enabled = value;
            }

            public virtual Action<int> SyncClickHandler { get; set; }

            public virtual Action<int> DeleteClickHandler { get; set; }

            public UIButtonViewHolder(Context context)
                : base(context) {}

            protected override void InitLayout(Context context, ConstraintLayout view)
            {
                _SyncBtn = UIThemeButton.TransparentThemeLightOvalIcon(context, UITheme.TextIcon.FontAwesome.SYNC);
                _DeleteBtn = UIThemeButton.TransparentThemeLightOvalIcon(context, UITheme.TextIcon.FontAwesome.TRASH_ALT);

                base.InitLayout(context, view);

                _ContentContainer.AddView(_SyncBtn, _DeleteBtn);
            }

            protected override void InitConstraint()
            {
                base.InitConstraint();

                _SyncBtn.Id = 106;
                _DeleteBtn.Id = 107;

                // The buttons take the right end, delete outermost; the title and subtitle stop
                // before the sync button.
                _DeleteBtn.LayoutTransform<ConstraintLayout.LayoutParams>().TopToTop(_ContentContainer).RightToRight(_ContentContainer)
                    .BottomToBottom(_ContentContainer);

                _SyncBtn.LayoutTransform<ConstraintLayout.LayoutParams>().TopToTop(_DeleteBtn).RightToLeft(_DeleteBtn);
                _SyncBtn.SetMarginRight(ItemSpacingX);

                // New layout params replace the title's, so it ends at the sync button; the
                // subtitle follows the title's edges.
                _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToRight(_RadioBtn).TopToTop(_ContentContainer).RightToLeft(_SyncBtn);
            }

            protected override void InitEvent()
            {
                base.InitEvent();

                _SyncBtn.Click += delegate
                {
                    if (AdapterPosition != RecyclerView.NoPosition)
                    {
                        SyncClickHandler?.Invoke(AdapterPosition);
                    }
                };

                _DeleteBtn.Click += delegate
                {
                    if (AdapterPosition != RecyclerView.NoPosition)
                    {
                        DeleteClickHandler?.Invoke(AdapterPosition);
                    }
                };
            }
        }
    }
}
