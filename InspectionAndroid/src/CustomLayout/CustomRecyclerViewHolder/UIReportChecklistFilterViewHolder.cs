/*
 * Builds one checkable row for a list of options: a title and a checkbox inside a padded inner
 * container, and a separator under it that can be hidden row by row. A tap on the row flips the
 * checkbox first. It then reports the row's adapter position and the box's new state through
 * SelectedChangedHandler, so the owner can update its own option. ItemSelected and HideSeparator
 * let the binder set both states without a tap.
 */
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
    /// One option of the checklist filter and of the PDF export options: the title on the left, a
    /// checkbox on the right, and a separator along the bottom edge that marks the end of an
    /// option group. A tap ticks or clears the option.
    /// </summary>
    public class UIReportChecklistFilterViewHolder : TELNORO.Style.Android.UIKit.UIBaseRecyclerViewHolder
    {
        public const int ContentTextSize = 14;

        public static readonly int PaddingX = 25.ToDp();
        public static readonly int PaddingY = 15.ToDp();
        public static readonly int ItemSpacingX = 10.ToDp();

        /// <summary>
        /// This inner container holds the title and the checkbox, and its padding sets the row's
        /// spacing. The separator stays outside it and is constrained to the row, so it runs the
        /// row's full width.
        /// </summary>
        private ConstraintLayout _InputContainer;
        private UITextLabel _TitleLabel;
        private UITextButton _CheckboxBtn;
        private UISeparator _Separator;

        public virtual string TitleText
        {
            get => _TitleLabel.Text;
            set => _TitleLabel.Text = value;
        }

        public virtual bool ItemSelected
        {
            get => _CheckboxBtn.Selected;
            set => _CheckboxBtn.Selected = value;
        }

        /// <summary>
        /// Hiding uses Gone, so the separator takes no space and the row gets shorter. The getter
        /// counts every state other than Visible as hidden.
        /// </summary>
        public virtual bool HideSeparator
        {
            get => _Separator.Visibility != ViewStates.Visible;
            set => _Separator.Visibility = value ? ViewStates.Gone : ViewStates.Visible;
        }

        public virtual Action<int, bool> SelectedChangedHandler { get; set; }

        public UIReportChecklistFilterViewHolder(Context context)
            : base(context) {}

        protected override void InitLayout(Context context, ConstraintLayout view)
        {
            _InputContainer = new ConstraintLayout(context);
            _TitleLabel = new UITextLabel(context);
            _CheckboxBtn = UIThemeButton.Checkbox(context);
            _Separator = new UISeparator(context);

            view.SetWidthMatchParentHeightWrapContent();
            view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(UITheme.Color.Content.Cell.Background, UITheme.Color.Button.Ripple);

            _InputContainer.SetWidthMatchParentHeightWrapContent();
            _InputContainer.SetPadding(PaddingX, PaddingY);

            _TitleLabel.FontDefault(ContentTextSize);
            _TitleLabel.SetTextColor(UITheme.Color.Content.Cell.Text);
            // The right padding keeps a 10dp gap between the title's text and the checkbox.
            _TitleLabel.SetPaddingRight(ItemSpacingX);
            _TitleLabel.Gravity = GravityFlags.CenterVertical;

            _InputContainer.AddView(_TitleLabel, _CheckboxBtn);

            view.AddView(_InputContainer, _Separator);
        }

        protected override void InitConstraint()
        {
            _InputContainer.Id = 101;
            _TitleLabel.Id = 102;
            _CheckboxBtn.Id = 103;
            _Separator.Id = 104;

            _InputContainer.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(ItemView).TopToTop(ItemView).RightToRight(ItemView);

            _CheckboxBtn.SetWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_InputContainer).RightToRight(_InputContainer).BottomToBottom(_InputContainer);

            // With a width of 0, the title runs from the container's left edge to the checkbox, so
            // a long title wraps before it reaches the box. The top and bottom constraints,
            // together with CenterVertical, keep the text centred on the same line as the
            // vertically centred checkbox.
            _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(_InputContainer).TopToTop(_InputContainer).RightToLeft(_CheckboxBtn)
                .BottomToBottom(_InputContainer);

            _Separator.SetLayoutParams().LeftToLeft(ItemView).TopToBottom(_InputContainer).RightToRight(ItemView);
        }

        protected override void InitEvent()
        {
            ItemView.Click += delegate
            {
                // A tap that arrives while the row has no adapter position, such as during a
                // removal, changes nothing.
                if (AdapterPosition == RecyclerView.NoPosition) return;

                // The box flips before the controller flips its option, so both end in the same
                // state without a rebind.
                ItemSelected = !ItemSelected;
                // The handler gets the state after the flip, so tapping an unticked box passes
                // true. With no handler set, only the box changes.
                SelectedChangedHandler?.Invoke(AdapterPosition, ItemSelected);
            };
        }
    }
}
