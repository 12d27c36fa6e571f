using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.OS;
using Android.Views;
using Android.Widget;
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Style.Android.UIKit
{
    /// <summary>
    /// Extension methods that set a text view's typeface from the fonts named in UITheme.Font,
    /// resolved through the view's own context.
    /// </summary>
    public static class UIThemeFont
    {
        public static void FontDefault(this TextView view)
        {
            // Needs a view whose Context is set; the font is looked up again on every call rather
            // than stored.
            view.Typeface = view.Context.GetFont(UITheme.Font.DEFAULT);
        }

        /// <summary>
        /// The overloads taking text_size also set TextSize, which Android reads in scaled pixels,
        /// so 18 gives 18sp.
        /// </summary>
        public static void FontDefault(this TextView view, int text_size)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.DEFAULT);
            view.TextSize = text_size;
        }

        public static void FontDefaultBold(this TextView view)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.DEFAULT_BOLD);
        }

        public static void FontDefaultBold(this TextView view, int text_size)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.DEFAULT_BOLD);
            view.TextSize = text_size;
        }

        public static void FontDefaultItalic(this TextView view)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.DEFAULT_ITALIC);
        }

        public static void FontDefaultItalic(this TextView view, int text_size)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.DEFAULT_ITALIC);
            view.TextSize = text_size;
        }

        public static void FontDefaultBoldItalic(this TextView view)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.DEFAULT_BOLD_ITALIC);
        }

        public static void FontDefaultBoldItalic(this TextView view, int text_size)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.DEFAULT_BOLD_ITALIC);
            view.TextSize = text_size;
        }

        /// <summary>
        /// The icon font variants follow the same pattern, so a glyph only shows if the text holds
        /// a code point that font defines.
        /// </summary>
        public static void FontAwesomeProRegular(this TextView view)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_PRO_REGULAR);
        }

        public static void FontAwesomeProRegular(this TextView view, int text_size)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_PRO_REGULAR);
            view.TextSize = text_size;
        }

        public static void FontAwesomeProLight(this TextView view)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_PRO_LIGHT);
        }

        public static void FontAwesomeProLight(this TextView view, int text_size)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_PRO_LIGHT);
            view.TextSize = text_size;
        }

        public static void FontAwesomeProSolid(this TextView view)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_PRO_SOLID);
        }

        public static void FontAwesomeProSolid(this TextView view, int text_size)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_PRO_SOLID);
            view.TextSize = text_size;
        }

        public static void FontAwesomeBrandsRegular(this TextView view)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_BRANDS_REGULAR);
        }

        public static void FontAwesomeBrandsRegular(this TextView view, int text_size)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_BRANDS_REGULAR);
            view.TextSize = text_size;
        }

        public static void FontAwesomeDuotoneSolid(this TextView view)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_DUOTONE_SOLID);
        }

        public static void FontAwesomeDuotoneSolid(this TextView view, int text_size)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_DUOTONE_SOLID);
            view.TextSize = text_size;
        }

        public static void FontAwesomeFreeRegular(this TextView view)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_FREE_REGULAR);
        }

        public static void FontAwesomeFreeRegular(this TextView view, int text_size)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_FREE_REGULAR);
            view.TextSize = text_size;
        }

        public static void FontAwesomeFreeSolid(this TextView view)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_FREE_SOLID);
        }

        public static void FontAwesomeFreeSolid(this TextView view, int text_size)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_FREE_SOLID);
            view.TextSize = text_size;
        }

        /// <summary>
        /// Montserrat variants set only the typeface; weight comes from the font file itself, not
        /// from a style flag.
        /// </summary>
        public static void FontMontserratBold(this TextView view)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.MONTSERRAT_BOLD);
        }

        public static void FontMontserratBold(this TextView view, int text_size)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.MONTSERRAT_BOLD);
            view.TextSize = text_size;
        }

        public static void FontMontserratExtraLight(this TextView view)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.MONTSERRAT_EXTRA_LIGHT);
        }

        public static void FontMontserratExtraLight(this TextView view, int text_size)
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.MONTSERRAT_EXTRA_LIGHT);
            view.TextSize = text_size;
        }
    }
}
