using Android.Content;
using Android.Framework.Core.Extension;
using Android.Views;

namespace TELNORO.Style.Android.UIKit
{
    /// <summary>
    /// Static factories that build themed labels: the look of the UIThemeButton factories on views
    /// that show text and take no tap.
    /// </summary>
    public static class UIThemeLabel
    {
        /// <summary>
        /// A compact badge: TitleSmall text (14) with the small rectangle padding (7 by 2 dp) on a
        /// rounded fill.
        /// </summary>
        public static UITextLabel RectangleSmall(Context context, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color)
        {
            UITextLabel view = new UITextLabel(context);
            UIThemeFont.FontDefault(view, UITheme.TextSize.Button.Rectangle.TitleSmall);
            view.SetTextColor(text_color);
            view.Background = UIThemeDrawable.SolidRectangleDrawable(UITheme.Size.Button.Rectangle.CornerRadius, background_color);
            view.SetDpPadding(UITheme.Size.Button.Rectangle.PaddingSmallX, UITheme.Size.Button.Rectangle.PaddingSmallY);
            view.Gravity = GravityFlags.Center;
            view.SetSingleLine(true);
            return view;
        }

        /// <summary>
        /// An icon glyph in the light icon font, size 25, in the theme button colour.
        /// </summary>
        public static UITextLabel ThemeLightIcon(Context context, string icon)
        {
            UITextLabel view = new UITextLabel(context);
            UIThemeFont.FontAwesomeProLight(view, 25);
            view.SetTextColor(UITheme.Color.Button.Background);
            view.Gravity = GravityFlags.Center;
            view.Text = icon;
            return view;
        }
    }
}
