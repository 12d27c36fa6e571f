/*
 * Displays a form field that looks like a text input but cannot be typed into. A bold title sits
 * above a bordered, rippling container that holds a single-line value label and an icon label, and
 * a tap on the container reports the holder's adapter position to ItemClickHandler. This lets the
 * caller open its own picker or screen and then write the result back through Text. InitLayout
 * builds and styles the views, InitConstraint assigns IDs and positions them relative to each
 * other, and InitEvent wires the tap.
 */
using System;
using Android.Content;
using Android.Framework.Core;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    public class UITouchableTextInputViewHolder : InputData.UIInputViewHolder
    {
        private ConstraintLayout _InputContainer;
        /// <summary>
        /// These are labels rather than edit fields, so the value can only be set in code.
        /// </summary>
        private UITextLabel _TitleLabel, _InputLabel, _IconLabel;

        /// <summary>
        /// After SetTitleText with mandatory set to true, this returns the text including the
        /// leading asterisk.
        /// </summary>
        public virtual string TitleText => _TitleLabel.Text;

        public virtual string HintText
        {
            get => _InputLabel.Hint;
            set => _InputLabel.Hint = value;
        }

        public virtual string Text
        {
            get => _InputLabel.Text;
            set => _InputLabel.Text = value;
        }

        public virtual string IconText
        {
            get => _IconLabel.Text;
            set => _IconLabel.Text = value;
        }

        public override bool Enabled
        {
            get => _InputContainer.Enabled;
            // Disables the container and both inner labels so that the border, text and icon all
            // switch to their disabled colors. The title label keeps its normal state.
            set => _InputContainer.Enabled = _InputLabel.Enabled = _IconLabel.Enabled = value;
        }

        public virtual Action<int> ItemClickHandler { get; set; }

        public UITouchableTextInputViewHolder(Context context)
            : base(context) { }

        protected override void InitLayout(Context context, ConstraintLayout view)
        {
            _InputContainer = new ConstraintLayout(context);
            _TitleLabel = new UITextLabel(context);
            _InputLabel = new UITextLabel(context);
            _IconLabel = new UITextLabel(context);

            view.SetWidthMatchParentHeightWrapContent();
            view.SetBackgroundColor(Color.Transparent);

            _InputContainer.SetDpPaddingX(16);
            // The numbers 6 and 2 are passed into the theme drawable factory together with the
            // border, fill and ripple colors. The fill changes to the disabled background color
            // when the container is disabled.
            _InputContainer.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6, 2,
                UITheme.Color.EditText.Textbox.Border.ToColorStateList(),
                new UIColorState(UITheme.Color.EditText.Textbox.Background, UIControlState.Enabled).SetColor(UITheme.Color.EditText.Textbox.BackgroundDisabled, UIControlState.Disabled),
                UITheme.Color.EditText.Textbox.Ripple.ToColorStateList());

            _TitleLabel.FontDefaultBold(14);
            _TitleLabel.SetTextColor(UITheme.Color.EditText.Title.ToColorStateList());
            _InputLabel.SetDpPaddingY(18);
            _InputLabel.FontDefault(14);
            _InputLabel.SetSingleLine();
            _InputLabel.SetHintTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Placeholder, UIControlState.Enabled)
                .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled)
                .ToColorStateList());
            _InputLabel.SetTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Text, UIControlState.Enabled)
                .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled)
                .ToColorStateList());
            _InputLabel.Gravity = GravityFlags.CenterVertical;
            _InputLabel.Ellipsize = TextUtils.TruncateAt.End;

            _IconLabel.FontAwesomeProLight(22);
            _IconLabel.SetTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Icon, UIControlState.Enabled)
                .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled));
            _IconLabel.Gravity = GravityFlags.Center;

            _InputContainer.AddView(_InputLabel, _IconLabel);
            view.AddView(_TitleLabel, _InputContainer);
        }

        protected override void InitConstraint()
        {
            // ConstraintLayout resolves constraints by view ID, so each view needs a distinct ID
            // before the constraints that refer to it are set.
            _InputContainer.Id = 101;
            _TitleLabel.Id = 102;
            _InputLabel.Id = 103;
            _IconLabel.Id = 104;

            _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(base.ItemView).TopToTop(base.ItemView).RightToRight(base.ItemView);

            // The container spans the title's width and sits directly below it, separated by the
            // same title spacing used by the text input holder.
            _InputContainer.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_TitleLabel).TopToBottom(_TitleLabel).RightToRight(_TitleLabel);
            _InputContainer.SetMarginTop(TextInputData.UITextInputViewHolder.TitleSpacing);

            // The value label and the icon are constrained to each other's top and bottom, so the
            // value's 18 dp vertical padding sets the row height and the icon is centered against
            // it. The container's wrap-content height then follows that row.
            _InputLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>()
                .LeftToLeft(_InputContainer).TopToTop(_InputContainer).RightToLeft(_IconLabel).BottomToBottom(_IconLabel);
            _InputLabel.SetMarginRight(TextInputData.UITextInputViewHolder.PaddingX);

            // The icon is only as wide as its glyph and is pinned to the container's right edge.
            // The value label fills the remaining width, minus a right margin, and is cut off with
            // an ellipsis when it is too long.
            _IconLabel.SetWidthWrapContent<ConstraintLayout.LayoutParams>()
                .TopToTop(_InputLabel).RightToRight(_InputContainer).BottomToBottom(_InputLabel);
        }

        protected override void InitEvent()
        {
            _InputContainer.Click += InputContainer_Click;
        }

        protected virtual void InputContainer_Click(object sender, EventArgs e)
        {
            // Taps that arrive while the holder has no adapter position are ignored and do not
            // reach the handler.
            if (AdapterPosition != RecyclerView.NoPosition)
            {
                ItemClickHandler?.Invoke(AdapterPosition);
            }
        }

        /// <summary>
        /// When mandatory is true, the title is built from compact HTML with a red asterisk placed
        /// before the value. Otherwise the plain string is set, which replaces any earlier styled
        /// text.
        /// </summary>
        public virtual void SetTitleText(string value, bool mandatory)
        {
            if (mandatory)
            {
                _TitleLabel.SetText(Html.FromHtml($"<span style=\"color:red\">*</span> {value}", FromHtmlOptions.ModeCompact), TextView.BufferType.Normal);
            }
            else
            {
                _TitleLabel.Text = value;
            }
        }
    }
}
