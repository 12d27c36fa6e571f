/*
 * Builds themed Android button views on demand: plain text buttons with ripple backgrounds,
 * composite rows and stacks made from UIDoubleView and UITripleView, icon-font glyph buttons,
 * glyph-swapping radio, checkbox and expander toggles, and switches. Most builders follow the same
 * order: create the view, apply a UIThemeFont helper, build a UIColorState that pairs control
 * states with UITheme colors, then attach a UIThemeDrawable background and set gravity,
 * clickability and text. Size and Theme variants delegate to a base builder, then add a text size,
 * padding or UITheme.Color.Button colors. Composite builders subscribe to the container's
 * EnabledChanged so that child views follow its Enabled value. No state is kept between calls.
 */
using Android.Content;
using Android.Content.Res;
using Android.Framework.Core.UIKit;
using Android.Framework.Core.Extension;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace TELNORO.Style.Android.UIKit
{
    /// <summary>
    /// A static class with no fields. Each method builds new views from the given Context, so two
    /// calls never share a view, a color state or a drawable.
    /// </summary>
    public static class UIThemeButton
    {
        #region RoundedRectangle

        /// <summary>
        /// Base builder for the rounded family. It sets the font, then the state-dependent text
        /// color, then the background. It adds no padding and no single-line limit, so long text
        /// wraps; RoundedRectangleSmall and RoundedRectangleMedium add the padding.
        /// </summary>
        public static UITextButton RoundedRectangle(Context context, string text, int text_size, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color)
        {
            UITextButton view = new UITextButton(context);
            // FontDefault runs first so the text size it applies is in place before the color and
            // text are set.
            UIThemeFont.FontDefault(view, text_size);
            // The text color pairs text_color with the Normal state and UITheme's TitleDisabled
            // with the Disabled state. A disabled button therefore shows the theme's disabled
            // title color whatever text_color was passed.
            view.SetTextColor(new UIColorState(text_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.TitleDisabled, UIControlState.UIControlStateDisabled));
            // The background state set passes BackgroundSelected with the Selected and Normal
            // states, background_color with Normal, and BackgroundDisabled with Disabled, plus the
            // theme ripple as a ColorStateList. The first argument is 15 here and 6 in every
            // Rectangle builder; it is the only difference between the two backgrounds.
            view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(15, new UIColorState(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateSelected, UIControlState.UIControlStateNormal).SetColor(background_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled), UITheme.Color.Button.Ripple.ToColorStateList());
            view.Gravity = GravityFlags.Center;
            // Without Clickable the view would not take touches, so neither its ripple nor its
            // pressed states would show.
            view.Clickable = true;
            view.Text = text;
            return view;
        }
        /// <summary>
        /// Small variant: text size 14 with SetDpPadding(7, 2), against 18 and (8, 3) for the
        /// Medium variant below.
        /// </summary>
        public static UITextButton RoundedRectangleSmall(Context context, string text, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color)
        {
            UITextButton view = RoundedRectangle(context, text, 14, text_color, background_color);
            view.SetDpPadding(7, 2);
            return view;
        }
        public static UITextButton RoundedRectangleMedium(Context context, string text, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color)
        {
            UITextButton view = RoundedRectangle(context, text, 18, text_color, background_color);
            view.SetDpPadding(8, 3);
            return view;
        }
        #endregion

        #region Rectangle

        /// <summary>
        /// Default rectangle: it delegates to the five-argument overload with text size 15, then
        /// applies SetDpPadding(18, 18). Example: Rectangle(ctx, "OK", c, b) gives size-15
        /// single-line text with end ellipsis and 18/18 padding.
        /// </summary>
        public static UITextButton Rectangle(Context context, string text, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color)
        {
            // With an int literal as the third argument, overload resolution picks the text_size
            // overload and not this method, so the call does not recurse.
            UITextButton view = Rectangle(context, text, 15, text_color, background_color);
            view.SetDpPadding(18, 18);
            return view;
        }
        /// <summary>
        /// Rectangle builder that fixes the text to one line. It matches RoundedRectangle except
        /// for the background's first argument (6 here) and the single-line and ellipsis settings
        /// at the end.
        /// </summary>
        public static UITextButton Rectangle(Context context, string text, int text_size, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color)
        {
            UITextButton view = new UITextButton(context);
            UIThemeFont.FontDefault(view, text_size);
            view.SetTextColor(new UIColorState(text_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.TitleDisabled, UIControlState.UIControlStateDisabled));
            view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(6, new UIColorState(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateSelected, UIControlState.UIControlStateNormal).SetColor(background_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled), UITheme.Color.Button.Ripple.ToColorStateList());
            view.Gravity = GravityFlags.Center;
            view.Clickable = true;
            view.Text = text;
            // Text wider than the button is cut with an ellipsis at the end instead of wrapping.
            // Of the Rectangle overloads, only this one (and the wrappers that route through it)
            // does this.
            view.SetSingleLine();
            view.Ellipsize = TextUtils.TruncateAt.End;
            return view;
        }
        /// <summary>
        /// Same as the text_size overload, except that the drawable helper also returns the
        /// GradientDrawable it builds through content_drawable, which lets the caller keep a
        /// reference to it. This overload skips SetSingleLine and Ellipsize, so its text can wrap.
        /// </summary>
        public static UITextButton Rectangle(Context context, string text, int text_size, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color, out GradientDrawable content_drawable)
        {
            UITextButton view = new UITextButton(context);
            UIThemeFont.FontDefault(view, text_size);
            view.SetTextColor(new UIColorState(text_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.TitleDisabled, UIControlState.UIControlStateDisabled));
            // The out argument is assigned inside SolidRectangleRippleDrawable. C# requires that
            // before this method returns, so content_drawable is always set for the caller when
            // the method returns normally.
            view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(6, new UIColorState(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateSelected, UIControlState.UIControlStateNormal).SetColor(background_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled), UITheme.Color.Button.Ripple.ToColorStateList(), out content_drawable);
            view.Gravity = GravityFlags.Center;
            view.Clickable = true;
            view.Text = text;
            return view;
        }
        /// <summary>
        /// Routes through the single-line overload. The out-returning RectangleSmall below routes
        /// through the overload without the single-line setting.
        /// </summary>
        public static UITextButton RectangleSmall(Context context, string text, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color)
        {
            UITextButton view = Rectangle(context, text, 14, text_color, background_color);
            view.SetDpPadding(7, 2);
            return view;
        }
        public static UITextButton RectangleSmall(Context context, string text, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color, out GradientDrawable content_drawable)
        {
            // Padding (7, 2) and size 14 match the non-out RectangleSmall. Only the single-line
            // behaviour and the returned drawable differ.
            UITextButton view = Rectangle(context, text, 14, text_color, background_color, out content_drawable);
            view.SetDpPadding(7, 2);
            return view;
        }
        public static UITextButton RectangleMedium(Context context, string text, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color)
        {
            UITextButton view = Rectangle(context, text, 18, text_color, background_color);
            view.SetDpPadding(8, 3);
            return view;
        }
        /// <summary>
        /// Medium counterpart with size 18 and padding (8, 3). The drawable from the inner
        /// Rectangle call is passed straight through to the caller.
        /// </summary>
        public static UITextButton RectangleMedium(Context context, string text, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color, out GradientDrawable content_drawable)
        {
            UITextButton view = Rectangle(context, text, 18, text_color, background_color, out content_drawable);
            view.SetDpPadding(8, 3);
            return view;
        }

        #endregion

        /// <summary>
        /// Theme shortcut that supplies UITheme's Button.Title and Button.Background colors to the
        /// default Rectangle. The overload below forwards caller colors unchanged.
        /// </summary>
        public static UITextButton ThemeRectangle(Context context, string text)
        {
            return Rectangle(context, text, UITheme.Color.Button.Title, UITheme.Color.Button.Background);
        }
        public static UITextButton ThemeRectangle(Context context, string text, global::Android.Graphics.Color textColor, global::Android.Graphics.Color backgroundColor)
        {
            return Rectangle(context, text, textColor, backgroundColor);
        }

        #region Touchable

        /// <summary>
        /// Builds a horizontal pair: a text button that stretches, plus an icon-font button beside
        /// it. This variant gives the icon no background drawable, so only its glyph color shows
        /// state.
        /// </summary>
        public static UIDoubleView<UITextButton, UITextButton> TouchableIcon(Context context, string text, string icon, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color)
        {
            UITextButton main_button = Rectangle(context, text, text_color, background_color);
            // Width match-parent with weight 1 makes the main button take the row space that the
            // wrap-content icon button leaves.
            main_button.SetWidthMatchParentHeightWrapContent<LinearLayout.LayoutParams>();
            main_button.SetLinearWeight(1);

            // The icon button is built by hand instead of through Rectangle, so it gets none of
            // Rectangle's padding, single-line or background settings.
            UITextButton icon_button = new UITextButton(context);
            icon_button.SetWidthWrapContentHeightMatchParent();
            // The 5 dp left margin separates the icon from the main button. The 18 dp horizontal
            // padding on the next line widens its touch area around the glyph.
            icon_button.SetDpMarginLeft(5);
            icon_button.SetDpPaddingX(18);
            UIThemeFont.FontAwesomeFreeSolid(icon_button, 22);
            // Glyph colors: BackgroundSelected for Highlighted and for Selected with Normal,
            // background_color for Normal, and BackgroundDisabled for Disabled. With no background
            // here, the glyph takes the color the main button uses as its fill.
            icon_button.SetTextColor(new UIColorState(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateHighlighted).SetColor(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateSelected, UIControlState.UIControlStateNormal).SetColor(background_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled));
            icon_button.Gravity = GravityFlags.CenterVertical;
            icon_button.Clickable = true;
            icon_button.Text = icon;

            // The main button is passed first and the icon second, so they come back as FirstView
            // and SecondView.
            UIDoubleView<UITextButton, UITextButton> view = new UIDoubleView<UITextButton, UITextButton>(context, main_button, icon_button, false);
            // The handler reads the captured view variable, which is assigned before any event can
            // fire. It copies the container's Enabled onto both children, so each child's Disabled
            // color entries follow the container.
            view.EnabledChanged += (object s, System.EventArgs e) => { view.FirstView.Enabled = view.SecondView.Enabled = view.Enabled; };
            return view;
        }
        /// <summary>
        /// Same layout as TouchableIcon. The difference is that the icon button also gets a stroked
        /// rectangle ripple background, built on the next lines.
        /// </summary>
        public static UIDoubleView<UITextButton, UITextButton> RectangleWithTouchableIcon(Context context, string text, string icon, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color)
        {
            UITextButton main_button = Rectangle(context, text, text_color, background_color);
            main_button.SetWidthMatchParentHeightWrapContent<LinearLayout.LayoutParams>();
            main_button.SetLinearWeight(1);

            UITextButton icon_button = new UITextButton(context);
            icon_button.SetWidthWrapContentHeightMatchParent();
            icon_button.SetDpMarginLeft(5);
            icon_button.SetDpPaddingX(18);
            UIThemeFont.FontAwesomeFreeSolid(icon_button, 22);
            icon_button.SetTextColor(new UIColorState(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateHighlighted).SetColor(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateSelected, UIControlState.UIControlStateNormal).SetColor(background_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled));
            // The first UIColorState repeats the glyph's state colors. The second pairs text_color
            // with Normal and TitleDisabled with Disabled, the same pairs used for the main
            // button's text. The numeric arguments are 6, matching Rectangle, and 2.
            icon_button.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6, 2, new UIColorState(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateHighlighted).SetColor(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateSelected, UIControlState.UIControlStateNormal).SetColor(background_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled), new UIColorState(text_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.TitleDisabled, UIControlState.UIControlStateDisabled), UITheme.Color.Button.Ripple.ToColorStateList());
            icon_button.Gravity = GravityFlags.CenterVertical;
            icon_button.Clickable = true;
            icon_button.Text = icon;

            UIDoubleView<UITextButton, UITextButton> view = new UIDoubleView<UITextButton, UITextButton>(context, main_button, icon_button, false);
            view.EnabledChanged += (object s, System.EventArgs e) => { view.FirstView.Enabled = view.SecondView.Enabled = view.Enabled; };
            return view;
        }
        /// <summary>
        /// Theme wrapper for the stroked-icon variant, using Button.Title and Button.Background.
        /// </summary>
        public static UIDoubleView<UITextButton, UITextButton> ThemeRectangleWithTouchableIcon(Context context, string text, string icon)
        {
            return RectangleWithTouchableIcon(context, text, icon, UITheme.Color.Button.Title, UITheme.Color.Button.Background);
        }
        /// <summary>
        /// Theme wrapper that routes to TouchableIcon, so its icon button has no background
        /// drawable.
        /// </summary>
        public static UIDoubleView<UITextButton, UITextButton> TouchableIconWithoutThemeRectangle(Context context, string text, string icon)
        {
            return TouchableIcon(context, text, icon, UITheme.Color.Button.Title, UITheme.Color.Button.Background);
        }

        #endregion

        #region TextLeftAlignWithTouchableIcon

        /// <summary>
        /// Rectangle-style button that only centers its text vertically. Android's horizontal
        /// gravity then stays at its default start side, so the text sits at the leading edge. It
        /// has no single-line limit, and the default overload below adds the padding.
        /// </summary>
        public static UITextButton RectangleTextLeftAlign(Context context, string text, int text_size, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color)
        {
            UITextButton view = new UITextButton(context);
            UIThemeFont.FontDefault(view, text_size);
            view.SetTextColor(new UIColorState(text_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.TitleDisabled, UIControlState.UIControlStateDisabled));
            view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(6, new UIColorState(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateSelected, UIControlState.UIControlStateNormal).SetColor(background_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled), UITheme.Color.Button.Ripple.ToColorStateList());
            view.Gravity = GravityFlags.CenterVertical;
            view.Clickable = true;
            view.Text = text;
            return view;
        }
        public static UITextButton RectangleTextLeftAlign(Context context, string text, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color)
        {
            // Default left-aligned button: size 15 and 18/18 padding, the same values as the
            // default Rectangle.
            UITextButton view = RectangleTextLeftAlign(context, text, 15, text_color, background_color);
            view.SetDpPadding(18, 18);
            return view;
        }
        /// <summary>
        /// Theme wrapper with Button.Title text and Button.Background fill.
        /// </summary>
        public static UITextButton ThemeRectangleTextLeftAlign(Context context, string text)
        {
            return RectangleTextLeftAlign(context, text, UITheme.Color.Button.Title, UITheme.Color.Button.Background);
        }

        /// <summary>
        /// Builds one clickable strip: a text label on the left and an icon button on the right,
        /// with the shared background on the container. The four sides of padding are split: Left
        /// goes to the label, Right goes to the icon button's padding, and Top and Bottom go to the
        /// container.
        /// </summary>
        public static UIDoubleView<UITextLabel, UITextButton> RectangleTextLeftAlignWithTouchableIcon(Context context, string text, string icon, int text_size, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color, UIPadding padding)
        {
            // A UITextLabel is used for the text, so the container, not a child button, is the
            // view that receives taps on the text side.
            UITextLabel main_label = new UITextLabel(context);
            UITextButton icon_button = new UITextButton(context);

            main_label.SetWidthMatchParentHeightWrapContent<LinearLayout.LayoutParams>();
            main_label.SetDpPaddingLeft(padding.Left);
            // Weight 1 with match-parent width lets the label fill the row and pushes the icon to
            // the right end.
            main_label.SetLinearWeight(1);
            UIThemeFont.FontDefault(main_label, text_size);
            main_label.SetTextColor(new UIColorState(text_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.TitleDisabled, UIControlState.UIControlStateDisabled));
            main_label.Text = text;

            icon_button.SetWidthWrapContentHeightMatchParent();
            // padding.Right is applied to the icon button rather than to the container, so the
            // strip's right inset lies inside the icon's tappable area. The 5 dp is applied on the
            // icon button's other side.
            icon_button.SetDpPaddingX(5, padding.Right);
            // The glyph is drawn 13 units larger than the label text. With the default text_size
            // of 15 the icon font size becomes 28.
            UIThemeFont.FontAwesomeFreeSolid(icon_button, text_size + 13);
            // Unlike TouchableIcon, this state set also maps Focused to BackgroundSelected, and
            // its Normal color is text_color, so the glyph matches the label when idle.
            icon_button.SetTextColor(new UIColorState(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateHighlighted).SetColor(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateFocused).SetColor(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateSelected, UIControlState.UIControlStateNormal).SetColor(text_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.TitleDisabled, UIControlState.UIControlStateDisabled));
            icon_button.Gravity = GravityFlags.CenterVertical;
            icon_button.Gravity = GravityFlags.CenterVertical;
            icon_button.Clickable = true;
            icon_button.Text = icon;

            UIDoubleView<UITextLabel, UITextButton> view = new UIDoubleView<UITextLabel, UITextButton>(context, main_label, icon_button, false);
            view.SetDpPaddingY(padding.Top, padding.Bottom);
            view.SetGravity(GravityFlags.CenterVertical);
            // The container's fill pairs background_color with Normal and BackgroundDisabled with
            // Disabled. This SolidRectangleRippleDrawable call has no Selected entry and no ripple
            // argument.
            view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(6, new UIColorState(background_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled));
            view.Clickable = true;
            // Only the label is tied to the container's Enabled; the icon button keeps its own
            // Enabled value.
            view.EnabledChanged += (object s, System.EventArgs e) => { view.FirstView.Enabled = view.Enabled; };
            return view;
        }
        public static UIDoubleView<UITextLabel, UITextButton> RectangleTextLeftAlignWithTouchableIcon(Context context, string text, string icon, global::Android.Graphics.Color text_color, global::Android.Graphics.Color background_color)
        {
            // Default overload: text size 15 and 18 on every side, the same as the plain
            // left-aligned button's padding.
            return RectangleTextLeftAlignWithTouchableIcon(context, text, icon, 15, text_color, background_color, new UIPadding(18, 18, 18, 18));
        }
        public static UIDoubleView<UITextLabel, UITextButton> ThemeRectangleTextLeftAlignWithTouchableIcon(Context context, string text, string icon)
        {
            // Theme wrapper using Button.Title and Button.Background.
            return RectangleTextLeftAlignWithTouchableIcon(context, text, icon, UITheme.Color.Button.Title, UITheme.Color.Button.Background);
        }
        #endregion

        #region IconHover

        /// <summary>
        /// Square glyph button with a transparent oval ripple. Its size comes from text_size.
        /// Example: text_size 25 gives 12 dp padding (integer division of 25 by 2) and a side of
        /// AndroidUtilities.ToDp(50) for both width and height.
        /// </summary>
        public static UITextButton TransparentOvalIcon(Context context, string icon, int text_size, global::Android.Graphics.Color text_color, Typeface font)
        {
            UITextButton view = new UITextButton(context);

            // Integer division drops the remainder, so odd sizes round down; 15 gives 7.
            view.SetDpPadding(text_size / 2);
            int side = AndroidUtilities.ToDp(text_size * 2);
            // Width and height are fixed to the same value, which keeps the oval ripple round.
            view.SetLayoutParams(side, side);
            view.SetTextColor(new UIColorState(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateHighlighted).SetColor(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateSelected, UIControlState.UIControlStateNormal).SetColor(text_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled));
            // The background draws nothing at rest; only the ripple shows, on touch.
            view.Background = UIThemeDrawable.TransparentOvalRippleDrawable(UITheme.Color.Button.Ripple);
            view.Typeface = font;
            view.Gravity = GravityFlags.Center;
            view.Clickable = true;
            // TextSize is set directly instead of through a UIThemeFont helper. On Android this
            // setter takes scaled pixels, so the glyph follows the user's font scale while the
            // square's side does not.
            view.TextSize = text_size;
            view.Text = icon;
            return view;
        }
        public static UITextButton TransparentLightOvalIcon(Context context, string icon, int text_size, global::Android.Graphics.Color text_color)
        {
            // The font is loaded from the Context with the theme's light icon font id. The theme
            // wrapper below uses size 25 and Button.Background as the glyph color.
            return TransparentOvalIcon(context, icon, text_size, text_color, context.GetFont(UITheme.Font.FONT_AWESOME_PRO_LIGHT));
        }
        public static UITextButton TransparentThemeLightOvalIcon(Context context, string icon)
        {
            return TransparentLightOvalIcon(context, icon, 25, UITheme.Color.Button.Background);
        }
        public static UITextButton TransparentSolidOvalIcon(Context context, string icon, int text_size, global::Android.Graphics.Color text_color)
        {
            // Same as the light variant, but with the theme's solid icon font id.
            return TransparentOvalIcon(context, icon, text_size, text_color, context.GetFont(UITheme.Font.FONT_AWESOME_FREE_SOLID));
        }
        public static UITextButton TransparentThemeSolidOvalIcon(Context context, string icon)
        {
            return TransparentSolidOvalIcon(context, icon, 25, UITheme.Color.Button.Background);
        }

        /// <summary>
        /// Vertical stack with an icon label above a title label. The container carries the
        /// transparent rectangle ripple and the click. The icon is drawn 8 larger than the title,
        /// so text_size 14 gives a 22 glyph.
        /// </summary>
        public static UIDoubleView<UITextLabel, UITextLabel> TransparentIconWithTitle(Context context, string icon, string text, int text_size, global::Android.Graphics.Color text_color)
        {
            UITextLabel icon_label = new UITextLabel(context);
            UITextLabel title_label = new UITextLabel(context);

            icon_label.SetWrapContent();
            UIThemeFont.FontAwesomeProLight(icon_label, text_size + 8);
            // Both labels only pair text_color with Normal and BackgroundDisabled with Disabled,
            // so any touch feedback comes from the container's ripple, not from the text.
            icon_label.SetTextColor(new UIColorState(text_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled));
            icon_label.Text = icon;

            title_label.SetWrapContent();
            // The 2 dp top margin separates the title from the icon above it.
            title_label.SetDpMarginTop(2);
            UIThemeFont.FontDefault(title_label, text_size);
            title_label.SetTextColor(new UIColorState(text_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled));
            title_label.Text = text;

            UIDoubleView<UITextLabel, UITextLabel> view = new UIDoubleView<UITextLabel, UITextLabel>(context, icon_label, title_label, false);
            view.SetWrapContent();
            // Vertical orientation together with CenterHorizontal gravity centers both labels in
            // one column.
            view.SetOrientationVertical();
            view.SetGravity(GravityFlags.CenterHorizontal);
            view.Background = UIThemeDrawable.TransparentRectangleRippleDrawable(6);
            view.Clickable = true;
            view.EnabledChanged += (object s, System.EventArgs e) => { view.FirstView.Enabled = view.SecondView.Enabled = view.Enabled; };
            return view;
        }

        /// <summary>
        /// Button with no background or padding, so state feedback shows only as text color.
        /// Highlighted, Focused, and Selected with Normal all map to BackgroundSelected; Normal
        /// maps to text_color; Disabled maps to BackgroundDisabled.
        /// </summary>
        public static UITextButton TextHover(Context context, string text, int text_size, global::Android.Graphics.Color text_color, Typeface font)
        {
            UITextButton view = new UITextButton(context);

            view.SetTextColor(new UIColorState(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateHighlighted).SetColor(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateFocused).SetColor(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateSelected, UIControlState.UIControlStateNormal).SetColor(text_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled));
            view.Typeface = font;
            view.Clickable = true;
            view.TextSize = text_size;
            view.Text = text;
            return view;
        }
        public static UITextButton ThemeTextHover(Context context, string text)
        {
            // Theme text variant: size 18, Button.Background as the text color, and the theme's
            // default font loaded from the Context.
            return TextHover(context, text, 18, UITheme.Color.Button.Background, context.GetFont(UITheme.Font.DEFAULT));
        }
        /// <summary>
        /// Icon variants pass a glyph string as the text. The Theme versions below fix the size at
        /// 25 and the color at Button.Background.
        /// </summary>
        public static UITextButton LightIconHover(Context context, string icon, int text_size, global::Android.Graphics.Color text_color)
        {
            return TextHover(context, icon, text_size, text_color, context.GetFont(UITheme.Font.FONT_AWESOME_PRO_LIGHT));
        }
        public static UITextButton ThemeLightIconHover(Context context, string icon)
        {
            return LightIconHover(context, icon, 25, UITheme.Color.Button.Background);
        }
        public static UITextButton SolidIconHover(Context context, string icon, int text_size, global::Android.Graphics.Color text_color)
        {
            return TextHover(context, icon, text_size, text_color, context.GetFont(UITheme.Font.FONT_AWESOME_FREE_SOLID));
        }
        public static UITextButton ThemeSolidIconHover(Context context, string icon)
        {
            return SolidIconHover(context, icon, 25, UITheme.Color.Button.Background);
        }
        /// <summary>
        /// Navigation bar variant: the light icon font at size 25, colored with UITheme's
        /// NavigationBar.BarButton.
        /// </summary>
        public static UITextButton NavigationBarIcon(Context context, string icon)
        {
            return LightIconHover(context, icon, 25, UITheme.Color.NavigationBar.BarButton);
        }
        #endregion

        #region RadioButton_Checkbox

        /// <summary>
        /// A glyph that reflects the Selected state. It sets no Clickable and no Click handler, so
        /// only code changes it; TouchableRadioButton adds tapping. Colors: Button.Background when
        /// Selected, BackgroundDisabled when Unselected or Disabled.
        /// </summary>
        public static UITextButton RadioButton(Context context)
        {
            UITextButton view = new UITextButton(context);

            UIThemeFont.FontAwesomeProLight(view, 25);
            view.SetTextColor(new UIColorState(UITheme.Color.Button.Background, UIControlState.UIControlStateSelected, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateUnselected, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled));
            // The starting glyph has to be the unselected one, because the handler below only
            // rewrites the text when Selected changes.
            view.Text = "\uF111";
            // Each SelectedChanged swaps between the two glyphs by testing view.Selected, so the
            // text always follows the current value, not the number of toggles.
            view.SelectedChanged += (object s, System.EventArgs e) => { view.Text = view.Selected ? "\uF058" : "\uF111"; };
            return view;
        }
        public static UITextButton TouchableRadioButton(Context context)
        {
            UITextButton view = RadioButton(context);
            // Each click flips Selected, and the glyph swap set up by RadioButton hangs off
            // SelectedChanged. Subscribing to Click installs a click listener, which on Android
            // also makes the view clickable.
            view.Click += (object s, System.EventArgs e) => { view.Selected = !view.Selected; };
            return view;
        }
        /// <summary>
        /// Same pattern as RadioButton, with its own pair of glyphs and the same color states.
        /// </summary>
        public static UITextButton Checkbox(Context context)
        {
            UITextButton view = new UITextButton(context);

            UIThemeFont.FontAwesomeProLight(view, 25);
            view.SetTextColor(new UIColorState(UITheme.Color.Button.Background, UIControlState.UIControlStateSelected, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateUnselected, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled));
            view.Text = "\uF0C8";
            view.SelectedChanged += (object s, System.EventArgs e) => { view.Text = view.Selected ? "\uF14A" : "\uF0C8"; };
            return view;
        }
        public static UITextButton TouchableCheckbox(Context context)
        {
            UITextButton view = Checkbox(context);
            // Each tap flips Selected, as in TouchableRadioButton.
            view.Click += (object s, System.EventArgs e) => { view.Selected = !view.Selected; };
            return view;
        }
        #endregion

        /// <summary>
        /// Same glyph-swap pattern as RadioButton, but Selected and Unselected both use
        /// Button.Background. Only the glyph shows whether it is expanded; the color changes only
        /// when disabled.
        /// </summary>
        public static UITextButton Expander(Context context)
        {
            UITextButton view = new UITextButton(context);

            UIThemeFont.FontAwesomeProLight(view, 25);
            view.SetTextColor(new UIColorState(UITheme.Color.Button.Background, UIControlState.UIControlStateSelected, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.Background, UIControlState.UIControlStateUnselected, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled));
            view.Text = "\uF138";
            view.SelectedChanged += (object s, System.EventArgs e) => { view.Text = view.Selected ? "\uF13A" : "\uF138"; };
            return view;
        }
        public static UITextButton TouchableExpander(Context context)
        {
            UITextButton view = Expander(context);
            view.Click += (object s, System.EventArgs e) => { view.Selected = !view.Selected; };
            return view;
        }
        /// <summary>
        /// Platform Switch with size-14 default-font title text on one line, 10 dp (scaled through
        /// AndroidUtilities.ToDp) between the text and the track, and a bold title.
        /// </summary>
        public static Switch TitleToggle(Context context, string text)
        {
            Switch t = new Switch(context);
            UIThemeFont.FontDefault(t, 14);
            // The text color is a single theme ColorStateList (EditText.Title), not a
            // UIColorState, so no separate disabled color is defined here.
            t.SetTextColor(UITheme.Color.EditText.Title.ToColorStateList());
            t.SetSingleLine(true);
            t.SwitchPadding = AndroidUtilities.ToDp(10);
            // Typeface.Create derives the bold face from the typeface FontDefault has just set. If
            // this line ran before FontDefault, the default font would replace the bold face.
            t.Typeface = Typeface.Create(t.Typeface, TypefaceStyle.Bold);
            t.Text = text;
            // ShowText false stops the Switch from drawing on/off labels on its thumb.
            t.ShowText = false;
            return t;
        }
        /// <summary>
        /// Horizontal pair with a bold title label and a Switch. The Switch is exposed as
        /// CompoundButton, its Android base type, so callers use the general checked API.
        /// </summary>
        public static UIDoubleView<UITextLabel, CompoundButton> TitleContainerWithToggle(Context context, string text)
        {
            UITextLabel label = new UITextLabel(context);
            Switch toggle = new Switch(context);

            label.SetWidthMatchParentHeightWrapContent();
            // The label gets a 16 dp bottom margin and the toggle a 10 dp left margin. With
            // CenterVertical gravity on the container, the toggle lines up with the label's
            // middle.
            label.SetDpMarginBottom(16);
            UIThemeFont.FontDefaultBold(label, 14);
            label.SetTextColor(UITheme.Color.Button.Title.ToColorStateList());
            label.Text = text;

            toggle.SetWrapContent();
            toggle.SetDpMarginLeft(10);

            UIDoubleView<UITextLabel, CompoundButton> view = new UIDoubleView<UITextLabel, CompoundButton>(context, label, toggle, false);
            view.SetGravity(GravityFlags.CenterVertical);
            // Both the label and the Switch follow the container's Enabled, the same as the other
            // double views.
            view.EnabledChanged += (object s, System.EventArgs e) => { view.FirstView.Enabled = view.SecondView.Enabled = view.Enabled; };
            return view;
        }

        #region Transparent Hover Icon

        /// <summary>
        /// Horizontal row with an icon label and a title label. Both use the same text_size and
        /// Normal/Disabled colors, and the container supplies the transparent rectangle ripple and
        /// the click.
        /// </summary>
        public static UIDoubleView<UITextLabel, UITextLabel> TransparentIconWithRightTitle(Context context, string icon, int text_size, global::Android.Graphics.Color text_color)
        {
            UITextLabel icon_label = new UITextLabel(context);
            UITextLabel title_label = new UITextLabel(context);

            icon_label.SetWrapContent();
            UIThemeFont.FontAwesomeProLight(icon_label, text_size);
            icon_label.SetTextColor(new UIColorState(text_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled));
            icon_label.Text = icon;

            title_label.SetWrapContent();
            // This margin call uses SetMarginLeft, not SetDpMarginLeft as in the other builders.
            title_label.SetMarginLeft(6);
            UIThemeFont.FontDefault(title_label, text_size);
            title_label.SetTextColor(new UIColorState(text_color, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled));

            UIDoubleView<UITextLabel, UITextLabel> view = new UIDoubleView<UITextLabel, UITextLabel>(context, icon_label, title_label, false);
            view.SetWrapContent();
            view.SetOrientationHorizontal();
            view.SetGravity(GravityFlags.CenterVertical);
            view.Background = UIThemeDrawable.TransparentRectangleRippleDrawable(6);
            view.Clickable = true;
            // Both labels follow the container's Enabled.
            view.EnabledChanged += (object s, System.EventArgs e) => { view.FirstView.Enabled = view.SecondView.Enabled = view.Enabled; };
            return view;
        }

        #endregion

        #region TripleButtons

        /// <summary>
        /// Theme row of three buttons. All use Button.Title text; the first button uses
        /// Button.Background as its fill, and the second and third use fixed colors (an RGB literal
        /// and Color.Red) instead of theme colors.
        /// </summary>
        public static UITripleView<UITextButton, UITextButton, UITextButton> ThemeTripleButtons(Context context, string button1_Text, string button2_Text, string button3_Text)
        {
            return TripleButtons(context, button1_Text, button2_Text, button3_Text, UITheme.Color.Button.Title, UITheme.Color.Button.Title, UITheme.Color.Button.Title, UITheme.Color.Button.Background, global::Android.Graphics.Color.Rgb(6, 197, 127), global::Android.Graphics.Color.Red);
        }

        /// <summary>
        /// Vertical theme variant. Its second fill is a different RGB literal from the horizontal
        /// version.
        /// </summary>
        public static UITripleView<UITextButton, UITextButton, UITextButton> ThemeTripleButtonsVertical(Context context, string button1_Text, string button2_Text, string button3_Text)
        {
            return TripleButtonsVertical(context, button1_Text, button2_Text, button3_Text, UITheme.Color.Button.Title, UITheme.Color.Button.Title, UITheme.Color.Button.Title, UITheme.Color.Button.Background, global::Android.Graphics.Color.Rgb(255, 195, 53), global::Android.Graphics.Color.Red);
        }

        /// <summary>
        /// Builds three Rectangle buttons in one row. Each goes through the single-line, ellipsized
        /// overload at size 15 and then gets 18/18 padding. Wrap-content widths with weight 1 on
        /// each button split the leftover row width equally among the three.
        /// </summary>
        public static UITripleView<UITextButton, UITextButton, UITextButton> TripleButtons(Context context, string button1_Text, string button2_Text, string button3_Text, global::Android.Graphics.Color button1_Text_color, global::Android.Graphics.Color button2_Text_color, global::Android.Graphics.Color button3_Text_color, global::Android.Graphics.Color button1_background_color, global::Android.Graphics.Color button2_background_color, global::Android.Graphics.Color button3_background_color)
        {
            UITextButton button1 = Rectangle(context, button1_Text, 15, button1_Text_color, button1_background_color);
            button1.SetWidthWrapContentHeightMatchParent<LinearLayout.LayoutParams>();
            button1.SetDpPadding(18, 18);
            button1.SetLinearWeight(1);
            UITextButton button2 = Rectangle(context, button2_Text, 15, button2_Text_color, button2_background_color);
            button2.SetWidthWrapContentHeightMatchParent<LinearLayout.LayoutParams>();
            button2.SetDpPadding(18, 18);
            // Only the middle button gets horizontal margins, which space it from both neighbours.
            // The end buttons carry no margins.
            button2.SetMargin(70, 0, 70, 0);
            button2.SetLinearWeight(1);
            UITextButton button3 = Rectangle(context, button3_Text, 15, button3_Text_color, button3_background_color);
            button3.SetWidthWrapContentHeightMatchParent<LinearLayout.LayoutParams>();
            button3.SetDpPadding(18, 18);
            button3.SetLinearWeight(1);

            // Unlike TripleButtonsVertical, this builder makes no orientation or size call on the
            // container.
            return new UITripleView<UITextButton, UITextButton, UITextButton>(context, button1, button2, button3, false);
        }

        /// <summary>
        /// Stacks three full-width buttons, each with a height of AndroidUtilities.ToDp(50) and
        /// margins from SetDpMargin(0, 10, 0, 10), in a vertical container that spans its parent's
        /// width.
        /// </summary>
        public static UITripleView<UITextButton, UITextButton, UITextButton> TripleButtonsVertical(Context context, string button1_Text, string button2_Text, string button3_Text, global::Android.Graphics.Color button1_Text_color, global::Android.Graphics.Color button2_Text_color, global::Android.Graphics.Color button3_Text_color, global::Android.Graphics.Color button1_background_color, global::Android.Graphics.Color button2_background_color, global::Android.Graphics.Color button3_background_color)
        {
            UITextButton button1 = Rectangle(context, button1_Text, 15, button1_Text_color, button1_background_color);
            button1.SetWidthMatchParentHeightWrapContent<LinearLayout.LayoutParams>();
            // The fixed height replaces the wrap-content height. It must come after the call that
            // installs LayoutParameters, because a newly created Android view has none until they
            // are set.
            button1.LayoutParameters.Height = AndroidUtilities.ToDp(50);
            button1.SetDpMargin(0, 10, 0, 10);
            UITextButton button2 = Rectangle(context, button2_Text, 15, button2_Text_color, button2_background_color);
            button2.SetWidthMatchParentHeightWrapContent<LinearLayout.LayoutParams>();
            button2.LayoutParameters.Height = AndroidUtilities.ToDp(50);
            button2.SetDpMargin(0, 10, 0, 10);
            UITextButton button3 = Rectangle(context, button3_Text, 15, button3_Text_color, button3_background_color);
            button3.SetWidthMatchParentHeightWrapContent<LinearLayout.LayoutParams>();
            button3.LayoutParameters.Height = AndroidUtilities.ToDp(50);
            button3.SetDpMargin(0, 10, 0, 10);
            UITripleView<UITextButton, UITextButton, UITextButton> view = new UITripleView<UITextButton, UITextButton, UITextButton>(context, button1, button2, button3, false);
            view.SetWidthMatchParentHeightWrapContent();
            // Without vertical orientation, three match-parent buttons would compete for one row.
            view.SetOrientationVertical();
            return view;
        }
        #endregion

        #region LinkButton

        /// <summary>
        /// Text-only link with 15 dp padding on all sides. Its text is 15 scaled pixels and starts
        /// at the leading edge. No background or UIThemeFont helper is applied, so only the text
        /// color reacts: BackgroundSelected when Highlighted, Focused, or Selected with Normal;
        /// Button.Background when Normal; BackgroundDisabled when Disabled.
        /// </summary>
        public static UITextButton ThemeLinkButton(Context context, string text)
        {
            UITextButton view = new UITextButton(context);
            view.SetDpPadding(15);
            view.SetTextColor(new UIColorState(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateHighlighted).SetColor(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateFocused).SetColor(UITheme.Color.Button.BackgroundSelected, UIControlState.UIControlStateSelected, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.Background, UIControlState.UIControlStateNormal).SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.UIControlStateDisabled));
            view.Clickable = true;
            view.Gravity = GravityFlags.Start;
            view.TextSize = 15;
            view.Text = text;
            return view;
        }
        #endregion
    }
}
