using Android.Content;
using Android.Framework.Core.UIKit;
using Android.Framework.Core.Extension;
using Android.Views;
using Android.Widget;

namespace TELNORO.Style.Android.UIKit
{
    /// <summary>
    /// Static factories that build groups of toggle buttons. A button shows its selected colours
    /// while Selected is set; which button is selected is left to the caller.
    /// </summary>
    public static class UIThemeToggleButton
    {
        /// <summary>
        /// Two small rectangle buttons side by side, e.g. "Applied" and "N/A". Both use the same
        /// colours: selected_* while selected, unselected_* otherwise, and the disabled background
        /// when disabled.
        /// </summary>
        public static UIDoubleView<UITextButton, UITextButton> RectangleToggleButtons(Context context, global::Android.Graphics.Color selected_text_color, global::Android.Graphics.Color selected_background_color, global::Android.Graphics.Color unselected_text_color, global::Android.Graphics.Color unselected_background_color, string first_text, string second_text)
        {
            UITextButton first_button = ToggleButton(context, first_text, selected_text_color, selected_background_color, unselected_text_color, unselected_background_color);
            UITextButton second_button = ToggleButton(context, second_text, selected_text_color, selected_background_color, unselected_text_color, unselected_background_color);
            second_button.SetDpMarginLeft(UITheme.Size.Button.ItemSpacingX);

            UIDoubleView<UITextButton, UITextButton> view = new UIDoubleView<UITextButton, UITextButton>(context, first_button, second_button, false);
            view.SetGravity(GravityFlags.CenterVertical);
            // Both buttons follow the pair's enabled state so that their disabled colours show.
            view.EnabledChanged += (object s, System.EventArgs e) => { view.FirstView.Enabled = view.SecondView.Enabled = view.Enabled; };
            return view;
        }

        private static UITextButton ToggleButton(Context context, string text, global::Android.Graphics.Color selected_text_color, global::Android.Graphics.Color selected_background_color, global::Android.Graphics.Color unselected_text_color, global::Android.Graphics.Color unselected_background_color)
        {
            UITextButton view = new UITextButton(context);
            UIThemeFont.FontDefault(view, UITheme.TextSize.Button.Rectangle.TitleSmall);
            view.SetTextColor(new UIColorState(selected_text_color, UIControlState.Selected, UIControlState.Enabled).SetColor(unselected_text_color, UIControlState.Enabled).SetColor(UITheme.Color.Button.TitleDisabled, UIControlState.Disabled));
            view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(UITheme.Size.Button.Rectangle.CornerRadius, new UIColorState(selected_background_color, UIControlState.Selected, UIControlState.Enabled).SetColor(unselected_background_color, UIControlState.Enabled).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.Disabled), UITheme.Color.Button.Ripple.ToColorStateList());
            view.SetDpPadding(UITheme.Size.Button.Rectangle.PaddingSmallX, UITheme.Size.Button.Rectangle.PaddingSmallY);
            view.Gravity = GravityFlags.Center;
            view.Clickable = true;
            view.Text = text;
            return view;
        }
    }
}
