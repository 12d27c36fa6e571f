/*
 * Builds themed Android text-input widgets from shared theme colors, fonts and drawables. Each
 * factory creates its views, applies padding, font, hint and text colors that change with the
 * enabled state, and a bordered ripple background, then returns the result for the caller to add
 * to a layout. Composite variants pair an icon or title label with an input inside a UIDoubleView.
 * Several of them subscribe to the container's EnabledChanged event so that setting Enabled on the
 * container copies the value to both children. Title variants all go through TitleContainer, which
 * stacks a bold title above the input view it is given.
 */
using Android.Content;
using Android.Content.Res;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using static AndroidX.ConstraintLayout.Widget.ConstraintLayout;

namespace TELNORO.Style.Android.UIKit
{
    public static class UIThemeEditText
    {
        /// <summary>
        /// Returns a single-line editable box. Its background combines the theme border, a fill
        /// that switches to BackgroundDisabled when disabled, and the theme ripple. The 6 and 2
        /// passed to the drawable helper recur in the bordered factories below, so their frames
        /// match.
        /// </summary>
        public static UIEditText Textbox(Context? context)
        {
            UIEditText edit_text = new UIEditText(context);

            edit_text.SetDpPadding(16, 18);

            UIThemeFont.FontDefault(edit_text, 14);

            // Keeps the text on one line, so typed input scrolls sideways instead of wrapping and
            // growing the box.
            edit_text.SetSingleLine(true);
            // The enabled color is set first and the disabled color added after it; once converted
            // to a ColorStateList, Android picks the color from the view's current state, so
            // disabling the field greys the hint without further code.
            edit_text.SetHintTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Placeholder, UIControlState.Enabled)
               .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled).ToColorStateList());
            edit_text.SetTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Text, UIControlState.Enabled)
                .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled).ToColorStateList());

            // Set background drawable based
            edit_text.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6, 2,
              UITheme.Color.EditText.Textbox.Border.ToColorStateList(),
              new UIColorState(UITheme.Color.EditText.Textbox.Background, UIControlState.Enabled).SetColor(UITheme.Color.EditText.Textbox.BackgroundDisabled, UIControlState.Disabled),
              UITheme.Color.EditText.Textbox.Ripple.ToColorStateList());

            // Aligns the text to the top if the box is laid out taller than its content.
            edit_text.Gravity = GravityFlags.Top;

            return edit_text;
        }

        /// <summary>
        /// The returned container's SecondView is the edit field and its FirstView is the title.
        /// </summary>
        public static UIDoubleView<UITextLabel, UIEditText> TitleTextbox(Context? context, string text)
        {
            return TitleContainer(context, text, Textbox(context));
        }

        /// <summary>
        /// The edit field fills the row beside a leading icon label. Its own border is replaced by
        /// a borderless ripple background because the container draws one frame around both.
        /// </summary>
        public static UIDoubleView<UITextLabel, UIEditText> TextboxWithIcon(Context? context, string icon)
        {
            UIEditText edit_text = Textbox(context);

            UITextLabel label = new UITextLabel(context);

            // With LinearLayout params and a weight of 1, the field takes the width the icon label
            // leaves over.
            edit_text.SetWidthMatchParentHeightWrapContent<LinearLayout.LayoutParams>()
                     .SetLinearWeight(1);
            // Overrides the 16, 18 padding that Textbox set, so the field sits slightly tighter
            // inside the shared frame.
            edit_text.SetDpPadding(14, 16);
            // Set background drawable based
            edit_text.Background = UIThemeDrawable.SolidRectangleRippleDrawable(new UIColorState(UITheme.Color.EditText.Textbox.Background, UIControlState.Enabled)
                .SetColor(UITheme.Color.EditText.Textbox.BackgroundDisabled, UIControlState.Disabled), UITheme.Color.EditText.Textbox.Ripple.ToColorStateList());

            label.SetWidthWrapContentHeightMatchParent()
                .SetDpMarginLeft(16);
            UIThemeFont.FontAwesomeProLight(label, 22);
            label.SetTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Icon, UIControlState.Enabled)
                .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled));
            // Gives the icon the same state-dependent fill as the field, so the two read as one
            // surface inside the container's border.
            label.Background = UIThemeDrawable.SolidRectangleDrawable(new UIColorState(UITheme.Color.EditText.Textbox.Background, UIControlState.Enabled)
                .SetColor(UITheme.Color.EditText.Textbox.BackgroundDisabled, UIControlState.Disabled));
            label.Gravity = GravityFlags.CenterVertical;

            // The icon is plain text drawn in the icon font set above, so the caller passes a
            // glyph string.
            label.Text = icon;

            // Icon first and field second, so FirstView is the icon and SecondView the field.
            UIDoubleView<UITextLabel, UIEditText> container = new UIDoubleView<UITextLabel, UIEditText>(context, label, edit_text, true);
            container.SetDpPadding(2, 2, 16, 2);
            container.SetGravity(GravityFlags.CenterVertical);
            container.Background = UIThemeDrawable.SolidStrokeRectangleDrawable(6, 2, UITheme.Color.EditText.Textbox.Border,
                new UIColorState(UITheme.Color.EditText.Textbox.Background, UIControlState.Enabled).SetColor(UITheme.Color.EditText.Textbox.BackgroundDisabled, UIControlState.Disabled));
            // Without this handler, disabling the container would leave each child's own Enabled
            // unchanged, and their disabled colors would not apply.
            container.EnabledChanged += (s, e) =>
            {
                container.FirstView.Enabled = container.SecondView.Enabled = container.Enabled;
            };

            return container;
        }

        public static UIDoubleView<UITextLabel, UIDoubleView<UITextLabel, UIEditText>> TitleTextboxWithIcon(Context? context, string text, string icon)
        {
            return TitleContainer(context, text, TextboxWithIcon(context, icon));
        }

        /// <summary>
        /// Matches Textbox in look but builds a UITextButton instead of an edit field, for boxes
        /// that respond to taps rather than typing.
        /// </summary>
        public static UITextButton TouchableTextbox(Context? context)
        {
            UITextButton edit_text = new UITextButton(context);

            edit_text.SetDpPadding(16, 18);

            UIThemeFont.FontDefault(edit_text, 14);

            edit_text.SetSingleLine(true);
            edit_text.SetHintTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Placeholder, UIControlState.Enabled)
               .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled).ToColorStateList());
            edit_text.SetTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Text, UIControlState.Enabled)
                .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled).ToColorStateList());

            // Set background drawable based
            edit_text.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6, 2,
              UITheme.Color.EditText.Textbox.Border.ToColorStateList(),
              new UIColorState(UITheme.Color.EditText.Textbox.Background, UIControlState.Enabled).SetColor(UITheme.Color.EditText.Textbox.BackgroundDisabled, UIControlState.Disabled),
              UITheme.Color.EditText.Textbox.Ripple.ToColorStateList());

            edit_text.Gravity = GravityFlags.Top;
            // Marking the view clickable lets it receive clicks and enter the pressed state that
            // the ripple background draws.
            edit_text.Clickable = true;

            return edit_text;
        }

        /// <summary>
        /// The returned SecondView is the touchable box.
        /// </summary>
        public static UIDoubleView<UITextLabel, UITextButton> TitleTouchableTextbox(Context? context, string text)
        {
            return TitleContainer(context, text, TouchableTextbox(context));
        }

        /// <summary>
        /// Calls with only a context and an icon bind to this overload rather than the one with
        /// defaults further down, because C# prefers a candidate that needs no default arguments.
        /// This one keeps its text empty, centers the icon vertically and leaves the icon at 22.
        /// </summary>
        public static UIDoubleView<UITextLabel, UITextLabel> TouchableTextboxWithIcon(Context? context, string icon)
        {
            UITextLabel label = new UITextLabel(context);

            UITextLabel icon_label = new UITextLabel(context);

            label.SetWidthMatchParentHeightWrapContent<LinearLayout.LayoutParams>()
                .SetLinearWeight(1);
            label.SetDpPadding(14, 16);
            UIThemeFont.FontDefault(label, 14);
            label.SetSingleLine(true);
            // Both labels get transparent backgrounds so that the container's bordered ripple
            // background, including its press ripple, shows through them.
            label.SetBackgroundColor(Color.Transparent);
            label.SetHintTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Placeholder, UIControlState.Enabled)
               .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled).ToColorStateList());
            label.SetTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Text, UIControlState.Enabled)
                .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled));
            label.Gravity = GravityFlags.Top;

            icon_label.SetWidthWrapContentHeightMatchParent()
                .SetDpMarginLeft(16);
            UIThemeFont.FontAwesomeProLight(icon_label, 22);
            icon_label.SetBackgroundColor(Color.Transparent);
            icon_label.SetTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Icon, UIControlState.Enabled)
                .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled));
            icon_label.Gravity = GravityFlags.CenterVertical;
            icon_label.Text = icon;

            // Icon first, text second, so FirstView is the icon and SecondView the text.
            UIDoubleView<UITextLabel, UITextLabel> container = new UIDoubleView<UITextLabel, UITextLabel>(context, icon_label, label, true);
            container.SetDpPadding(2, 2, 16, 2);
            container.SetGravity(GravityFlags.CenterVertical);
            container.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6, 2, UITheme.Color.EditText.Textbox.Border.ToColorStateList(),
                new UIColorState(UITheme.Color.EditText.Textbox.Background, UIControlState.Enabled).SetColor(UITheme.Color.EditText.Textbox.BackgroundDisabled, UIControlState.Disabled),
                UITheme.Color.EditText.Textbox.Ripple.ToColorStateList());
            // Only the container is made clickable here, so click handlers belong on the container
            // rather than on its labels.
            container.Clickable = true;
            container.EnabledChanged += (s, e) =>
            {
                container.FirstView.Enabled = container.SecondView.Enabled = container.Enabled;
            };

            return container;
        }

        public static UIDoubleView<UITextLabel, UIDoubleView<UITextLabel, UITextLabel>> TitleTouchableTextboxWithIcon(Context? context, string text, string icon)
        {
            return TitleContainer(context, text, TouchableTextboxWithIcon(context, icon));
        }

        /// <summary>
        /// Passes a fixed glyph as the icon; with two arguments the call binds to the two-parameter
        /// TouchableTextboxWithIcon.
        /// </summary>
        public static UIDoubleView<UITextLabel, UITextLabel> PopoverTextbox(Context? context)
        {
            return TouchableTextboxWithIcon(context, "\uF078");
        }

        /// <summary>
        /// The returned SecondView is the PopoverTextbox container.
        /// </summary>
        public static UIDoubleView<UITextLabel, UIDoubleView<UITextLabel, UITextLabel>> TitlePopoverTextbox(Context? context, string text)
        {
            return TitleContainer(context, text, PopoverTextbox(context));
        }

        /// <summary>
        /// Accepts any View as the input, which lets every Title factory share it. It returns a
        /// vertical container with the title as FirstView and the input as SecondView.
        /// </summary>
        public static UIDoubleView<UITextLabel, TInputView> TitleContainer<TInputView>(Context? context, string text, TInputView input_view) where TInputView : View
        {
            UITextLabel label = new UITextLabel(context);

            label.SetWidthMatchParentHeightWrapContent()
                .SetDpMarginBottom(16);
            UIThemeFont.FontDefaultBold(label, 14);
            label.SetTextColor(UITheme.Color.EditText.Title.ToColorStateList());
            label.Text = text;

            // Stretches the input to the full width after the factory that built it has set its
            // own size.
            input_view.SetWidthMatchParentHeightWrapContent();

            var container = new UIDoubleView<UITextLabel, TInputView>(context, label, input_view, false);
        
            // Vertical orientation places the title above the input.
            container.SetOrientationVertical();

            container.EnabledChanged += (s, e) =>
            {
                container.FirstView.Enabled = container.SecondView.Enabled = container.Enabled;
            };

            return container;
        }

        /// <summary>
        /// Builds a header row holding the title and a tappable icon button, with the input below
        /// it. The header row is FirstView of the outer container, so callers reach the button
        /// through FirstView.SecondView.
        /// </summary>
        public static UIDoubleView<UIDoubleView<UITextLabel, UITextButton>, TInputView> TitleContainerWithTouchableIcon<TInputView>(Context? context, string text, string icon, TInputView input_view) where TInputView : View
        {
            UITextLabel label = new UITextLabel(context);

            UITextButton icon_label = UIThemeButton.TransparentThemeSolidOvalIcon(context, icon);

            // The weight of 1 lets the title take the row's spare width, which pushes the icon
            // button to the end of the row.
            label.SetWidthMatchParentHeightWrapContent<LinearLayout.LayoutParams>()
                .SetLinearWeight(1);
            UIThemeFont.FontDefaultBold(label, 14);
            label.SetTextColor(UITheme.Color.EditText.Title.ToColorStateList());
            label.Text = text;

            icon_label.SetDpMarginLeft(10);
            // Applied after the button factory, so this bold size 18 font replaces whatever font
            // the factory set.
            UIThemeFont.FontDefaultBold(icon_label, 18);

            input_view.SetWidthMatchParentHeightWrapContent();

            var icon_container = new UIDoubleView<UITextLabel, UITextButton>(context, label, icon_label, false);
            icon_container.SetWidthMatchParentHeightWrapContent();
            icon_container.SetGravity(GravityFlags.CenterVertical);
            // Copies the header row's Enabled value to both the title and the icon button.
            icon_container.EnabledChanged += (s, e) =>
            {
                icon_container.FirstView.Enabled = icon_container.SecondView.Enabled = icon_container.Enabled;
            };

            var container = new UIDoubleView<UIDoubleView<UITextLabel, UITextButton>, TInputView>(context, icon_container, input_view, false);
            container.SetOrientationVertical();

            return container;
        }

        /// <summary>
        /// TextHolder becomes the label's actual Text, not its hint, so it shows in the Text color
        /// rather than the Placeholder color. Compared with the two-parameter overload, this one
        /// pads the container by 8 on every side and aligns the icon to the top.
        /// </summary>
        public static UIDoubleView<UITextLabel, UITextLabel> TouchableTextboxWithIcon(Context? context, string icon, string TextHolder = "", int iconSize = 14)
        {
            UITextLabel label = new UITextLabel(context);

            UITextLabel icon_label = new UITextLabel(context);

            label.SetWidthMatchParentHeightWrapContent<LinearLayout.LayoutParams>()
                .SetLinearWeight(1);
            UIThemeFont.FontDefault(label, 14);
            label.SetSingleLine(true);
            label.SetBackgroundColor(Color.Transparent);
            label.SetHintTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Placeholder, UIControlState.Enabled)
               .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled).ToColorStateList());
            label.SetTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Text, UIControlState.Enabled)
                .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled));
            label.Gravity = GravityFlags.Top;
            label.Text = TextHolder;

            icon_label.SetDpPadding(2);
            icon_label.SetWidthWrapContentHeightMatchParent()
                .SetDpMarginLeft(16);
            UIThemeFont.FontAwesomeProLight(icon_label, 22);
            icon_label.SetBackgroundColor(Color.Transparent);
            icon_label.SetTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Icon, UIControlState.Enabled)
                .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled));
            icon_label.Gravity = GravityFlags.Top;
            // Runs after the icon font call that set 22, so iconSize decides the final size; with
            // the default of 14, the icon is drawn at 14 instead of 22.
            icon_label.TextSize = iconSize;
            icon_label.Text = icon;

            UIDoubleView<UITextLabel, UITextLabel> container = new UIDoubleView<UITextLabel, UITextLabel>(context, icon_label, label, true);
            container.SetDpPadding(8);
            container.SetGravity(GravityFlags.CenterVertical);
            container.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6, 2, UITheme.Color.EditText.Textbox.Border.ToColorStateList(),
                new UIColorState(UITheme.Color.EditText.Textbox.Background, UIControlState.Enabled).SetColor(UITheme.Color.EditText.Textbox.BackgroundDisabled, UIControlState.Disabled),
                UITheme.Color.EditText.Textbox.Ripple.ToColorStateList());
            container.Clickable = true;
            container.EnabledChanged += (s, e) =>
            {
                container.FirstView.Enabled = container.SecondView.Enabled = container.Enabled;
            };

            return container;
        }
        /// <summary>
        /// Puts a spinner in the first slot and the icon in the second. The spinner gets no adapter
        /// here, so the caller must give FirstView one before it shows any items.
        /// </summary>
        public static UIDoubleView<Spinner, UITextLabel> TouchableSpinnerWithIcon(Context? context, string icon, int iconSize = 14)
        {
            Spinner spinner = new Spinner(context);
            UITextLabel icon_label = new UITextLabel(context);

            spinner.SetWidthMatchParentHeightWrapContent<LinearLayout.LayoutParams>()
                .SetLinearWeight(1);
            // Replaces the spinner's default background so that the container's border is the only
            // frame drawn.
            spinner.SetBackgroundColor(Color.Transparent);
           

            icon_label.SetDpPadding(2);
            icon_label.SetWidthWrapContentHeightMatchParent()
                .SetDpMarginLeft(16);
            UIThemeFont.FontAwesomeProLight(icon_label, 22);
            icon_label.SetBackgroundColor(Color.Transparent);
            icon_label.SetTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Icon, UIControlState.Enabled)
                .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled));
            icon_label.Gravity = GravityFlags.CenterVertical;
            // As in the overload above, this replaces the 22 set by the icon font call, so
            // iconSize sets the final size.
            icon_label.TextSize = iconSize;
            icon_label.Text = icon;

            UIDoubleView<Spinner, UITextLabel> container = new UIDoubleView<Spinner, UITextLabel>(context, spinner, icon_label, false);
            container.SetDpPadding(8);
            container.SetGravity(GravityFlags.CenterVertical);
            container.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6, 2, UITheme.Color.EditText.Textbox.Border.ToColorStateList(),
                new UIColorState(UITheme.Color.EditText.Textbox.Background, UIControlState.Enabled).SetColor(UITheme.Color.EditText.Textbox.BackgroundDisabled, UIControlState.Disabled),
                UITheme.Color.EditText.Textbox.Ripple.ToColorStateList());
            // Copying Enabled to both children keeps the spinner and the icon in the same state
            // when the container is toggled.
            container.Clickable = true;
            container.EnabledChanged += (s, e) =>
            {
                container.FirstView.Enabled = container.SecondView.Enabled = container.Enabled;
            };

            return container;
        }

        /// <summary>
        /// Returns an edit field whose stroke and fill are both transparent, so only the button
        /// ripple is visible when it is pressed. The stroke width here is 1, not 2 as in the other
        /// factories.
        /// </summary>
        public static UIEditText RectangleTransparentBG(Context? context)
        {
            UIEditText TextView = new UIEditText(context);
            // Set background drawable based
            TextView.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6, 1, new UIColorState().SetColor(Color.Transparent, UIControlState.Unselected)
              , new UIColorState().SetColor(Color.Transparent, UIControlState.Unselected), UITheme.Color.Button.Ripple.ToColorStateList());

            TextView.Gravity = GravityFlags.Start;
            // Marks the field clickable so it receives clicks and the pressed state that the
            // ripple needs.
            TextView.Clickable=true;
            return TextView;
        }
    }
}
