/*
 * Builds a form row with a title above a bordered, tappable box holding a single-line text label
 * and an icon label; tapping the box reports the row's adapter position through ItemClickHandler
 * instead of opening an editor. InitLayout creates and styles the views, InitConstraint gives them
 * ids and constraints, and InitEvent wires the tap; InitConstraint uses the views InitLayout
 * creates, so InitLayout has to run first. Text and Duration both read and write the same input
 * label. RequiredTitleLable and SetSubtitleText rebuild the row's children, either to drop the
 * title or to place a subtitle beside it.
 */
using Android.Content;
using Android.Content.Res;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using static TELNORO.Style.Android.Form.Style.FMEditText;
using TELNORO.Style.Android.UIKit;
using Android.Framework.Core.Extension;
using System;
using Color = Android.Graphics.Color;
using UIColorState = Android.Framework.Core.UIKit.UIColorState;
using UIControlState = Android.Framework.Core.UIKit.UIControlState;

namespace TELNORO.Style.Android.Form {
    public class UITouchableTextInputViewHolder : UIFormEditTextViewHolder {

        public ConstraintLayout _InputContainer;
        public ConstraintLayout _MainView;
        public UITextLabel _TitleLabel;
        public UITextLabel _InputLabel;
        public UITextLabel _IconLabel;
        public UITextLabel _SubtitleLabel;

        /// <summary>
        /// For a mandatory title this includes the prefix, e.g. SetTitleText("Name", true) gives "*
        /// Name".
        /// </summary>
        public override string TitleText => _TitleLabel.Text;

        public override string HintText {
            get => _InputLabel.Hint;
            set => _InputLabel.Hint = value;
        }

        public override string Text {
            get => _InputLabel.Text;
            set => _InputLabel.Text = value;
        }

        public virtual string Duration {
            get => _InputLabel.Text;
            set => _InputLabel.Text = value;
        }

        public virtual string IconText {
            get => _IconLabel.Text;
            set => _IconLabel.Text = value;
        }

        /// <summary>
        /// The getter reads only the container; the setter also disables both labels so their color
        /// state lists switch to the disabled colors, while the title stays as it is.
        /// </summary>
        public override bool Enabled {
            get => _InputContainer.Enabled;
            set => _InputContainer.Enabled = _InputLabel.Enabled = _IconLabel.Enabled = value;
        }

        public virtual Action<int> ItemClickHandler { get; set; }

        public virtual string OperationDate {
            get => _SubtitleLabel.Text;
            set {
                // The getter returns the whole label, so setting "X" reads back as "Last Operation
                // Date-X"; the label is only on screen after SetSubtitleText adds it.
                _SubtitleLabel.Text = "Last Operation Date-" + value;
            }
        }

        public bool RequiredTitleLable {
            set {
                // True only makes the title visible and does not restore children removed by a
                // previous false.
                if (value) {
                    _TitleLabel.Visibility = ViewStates.Visible;
                } else {
                    // Only the box is re-added, pinned to the top of ItemView with a 10 dp top
                    // margin, so the title is no longer shown.
                    _MainView.RemoveAllViews();
                    _InputContainer.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(ItemView).TopToTop(ItemView).RightToRight(ItemView);
                    _InputContainer.SetDpMarginTop(10);
                    _MainView.AddView(_InputContainer);
                }
            }
        }

        public UITouchableTextInputViewHolder(Context context) : base(context) {

        }

        protected override void InitLayout(Context context, ConstraintLayout view) {
            // The subtitle label is created here but attached only by SetSubtitleText.
            _MainView = (ConstraintLayout)ItemView;
            _InputContainer = new(context);
            _TitleLabel = new(context);
            _InputLabel = new(context);
            _IconLabel = new(context);
            _SubtitleLabel = new(context);

            view.SetWidthMatchParentHeightWrapContent();
            view.SetBackgroundColor(Color.Transparent);

            _InputContainer.SetDpPaddingX(16);
            // The background color follows the enabled state, so disabling the container shows the
            // disabled background.
            _InputContainer.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(
                6,
                2,
                UITheme.Color.EditText.Textbox.Border.ToColorStateList(),
                new UIColorState(UITheme.Color.EditText.Textbox.Background, UIControlState.Enabled)
                  .SetColor(UITheme.Color.EditText.Textbox.BackgroundDisabled, UIControlState.Disabled).ToColorStateList(),
                UITheme.Color.EditText.Textbox.Ripple.ToColorStateList()
                );

            UIThemeFont.FontDefaultBold(_TitleLabel, 14);
            _TitleLabel.SetTextColor(UITheme.Color.EditText.Title.ToColorStateList());

            _SubtitleLabel.TextSize = 14;
            _SubtitleLabel.Ellipsize = TextUtils.TruncateAt.End;

            // The box's height wraps its content, so this 18 dp vertical padding sets the row
            // height.
            _InputLabel.SetDpPaddingY(18);
            UIThemeFont.FontDefault(_InputLabel, 14);
            _InputLabel.SetSingleLine(true);
            _InputLabel.SetHintTextColor(
                new UIColorState(UITheme.Color.EditText.Textbox.Placeholder, UIControlState.Enabled)
                  .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled).ToColorStateList()
                );
            _InputLabel.SetTextColor(
                new UIColorState(UITheme.Color.EditText.Textbox.Text, UIControlState.Enabled)
                  .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled).ToColorStateList()
                );
            _InputLabel.Gravity = GravityFlags.CenterVertical;
            _InputLabel.Ellipsize = TextUtils.TruncateAt.End;

            UIThemeFont.FontAwesomeProLight(_IconLabel, 22);
            _IconLabel.SetTextColor(
                (ColorStateList)new UIColorState(UITheme.Color.EditText.Textbox.Icon, UIControlState.Enabled)
                .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled)
                );
            _IconLabel.Gravity = GravityFlags.Center;

            _InputContainer.AddView(_InputLabel, _IconLabel);

            view.AddView(_TitleLabel, _InputContainer);

        }

        protected override void InitConstraint() {
            // Constraints refer to views by id, so each view gets an id before any constraint is
            // set.
            ItemView.Id = 100;
            _InputContainer.Id = 101;
            _TitleLabel.Id = 102;
            _SubtitleLabel.Id = 103;
            _InputLabel.Id = 104;
            _IconLabel.Id = 105;

            _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(ItemView).TopToTop(ItemView).RightToRight(ItemView);

            _InputContainer.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_TitleLabel).TopToBottom(_TitleLabel).RightToRight(_TitleLabel);
            _InputContainer.SetMarginTop(TitleSpacing);

            // The input label runs from the box's left edge to the icon, and the icon is tied to
            // the input label's top and bottom, so it takes that height and its centered gravity
            // places the glyph beside the text.
            _InputLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_InputContainer).LeftToLeft(_InputContainer).RightToLeft(_IconLabel).BottomToBottom(_IconLabel);
            _InputLabel.SetMarginRight(PaddingX);

            _IconLabel.SetWidthWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_InputLabel).RightToRight(_InputContainer).BottomToBottom(_InputLabel);

        }

        protected override void InitEvent() {
            _InputContainer.Click += InputContainer_Click;
        }

        protected virtual void InputContainer_Click(object sender, EventArgs e) {
            // -1 means the holder has no position, such as during a removal, so no invalid index
            // is reported.
            if (AdapterPosition != -1) {
                ItemClickHandler?.Invoke(AdapterPosition);
            }
        }

        public override void SetTitleText(string value, bool mandatory) {
            if (mandatory) {
                // A red asterisk is put in front of the title through an HTML span.
                _TitleLabel.SetText(Html.FromHtml("<span style=\"color:red\">*</span> " + value, FromHtmlOptions.ModeCompact), TextView.BufferType.Normal);
            } else {
                _TitleLabel.Text = value;
            }
        }

        /// <summary>
        /// The subtitle's text comes from OperationDate; this only rearranges the row: the title on
        /// the left, the subtitle at the top right, and the box below spanning the full width.
        /// </summary>
        public void SetSubtitleText() {
            _MainView.RemoveAllViews();
            _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(ItemView).TopToTop(ItemView).RightToLeft(_SubtitleLabel);
            _TitleLabel.SetMarginRight(10);
            _SubtitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().TopToTop(ItemView).RightToRight(ItemView);
            _InputContainer.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(ItemView).TopToBottom(_SubtitleLabel).RightToRight(_SubtitleLabel);
            _InputContainer.SetMarginTop(TitleSpacing);
            _MainView.AddView(_TitleLabel, _SubtitleLabel, _InputContainer);
        }
    }
}
