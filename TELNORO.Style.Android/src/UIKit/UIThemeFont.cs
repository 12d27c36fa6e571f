/*
 * Applies theme typefaces to Android text views by fetching a font through the view's context,
 * using the name held in a UITheme.Font field, and assigning it to Typeface. The methods come in
 * pairs: one changes only the face, and the other also sets TextSize from an integer argument. No
 * state is kept here, so each view keeps the face and size it was last given, and styling several
 * views takes one call per view. The calls can be mixed in any order, and the last face applied is
 * the one that shows.
 */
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
    /// resolved through the view's own context. Each returns the view, so calls can be chained.
    /// </summary>
    public static class UIThemeFont
    {
        public static TView FontDefault<TView>(this TView view) where TView : TextView
        {
            // Needs a view whose Context is set; the font is looked up again on every call rather
            // than stored.
            view.Typeface = view.Context.GetFont(UITheme.Font.DEFAULT);
            // The return type is TView rather than TextView, so a UITextLabel passed in comes back
            // as a UITextLabel and its own members stay reachable further along a chain.
            return view;
        }

        /// <summary>
        /// The overloads taking text_size also set TextSize, which Android reads in scaled pixels,
        /// so 18 gives 18sp.
        /// </summary>
        public static TView FontDefault<TView>(this TView view, int text_size) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.DEFAULT);
            // TextSize takes a float, so the int widens without loss; FontDefaultBold(30), as the
            // recorder overlay uses it, gives 30.0f, which is 30sp.
            view.TextSize = text_size;
            return view;
        }

        /// <summary>
        /// Assigning Typeface replaces the previous face outright, so calling FontDefault after
        /// FontDefaultBold leaves the view in the regular face.
        /// </summary>
        public static TView FontDefaultBold<TView>(this TView view) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.DEFAULT_BOLD);
            return view;
        }

        public static TView FontDefaultBold<TView>(this TView view, int text_size) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.DEFAULT_BOLD);
            view.TextSize = text_size;
            return view;
        }

        /// <summary>
        /// Italic here means whatever face UITheme.Font.DEFAULT_ITALIC names; no TypefaceStyle flag
        /// is passed along with the font.
        /// </summary>
        public static TView FontDefaultItalic<TView>(this TView view) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.DEFAULT_ITALIC);
            return view;
        }

        public static TView FontDefaultItalic<TView>(this TView view, int text_size) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.DEFAULT_ITALIC);
            view.TextSize = text_size;
            return view;
        }

        public static TView FontDefaultBoldItalic<TView>(this TView view) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.DEFAULT_BOLD_ITALIC);
            return view;
        }

        /// <summary>
        /// text_size is passed through unchecked, so a value of 0 or below reaches TextSize as it
        /// is.
        /// </summary>
        public static TView FontDefaultBoldItalic<TView>(this TView view, int text_size) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.DEFAULT_BOLD_ITALIC);
            view.TextSize = text_size;
            return view;
        }

        /// <summary>
        /// The icon font variants follow the same pattern, so a glyph only shows if the text holds
        /// a code point that font defines.
        /// </summary>
        public static TView FontAwesomeProRegular<TView>(this TView view) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_PRO_REGULAR);
            return view;
        }

        public static TView FontAwesomeProRegular<TView>(this TView view, int text_size) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_PRO_REGULAR);
            view.TextSize = text_size;
            return view;
        }

        /// <summary>
        /// The overloads without a size leave TextSize untouched, so FontDefault(18) followed by
        /// FontAwesomeProLight() swaps the face but keeps 18sp.
        /// </summary>
        public static TView FontAwesomeProLight<TView>(this TView view) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_PRO_LIGHT);
            return view;
        }

        public static TView FontAwesomeProLight<TView>(this TView view, int text_size) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_PRO_LIGHT);
            view.TextSize = text_size;
            return view;
        }

        public static TView FontAwesomeProSolid<TView>(this TView view) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_PRO_SOLID);
            return view;
        }

        public static TView FontAwesomeProSolid<TView>(this TView view, int text_size) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_PRO_SOLID);
            view.TextSize = text_size;
            return view;
        }

        public static TView FontAwesomeBrandsRegular<TView>(this TView view) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_BRANDS_REGULAR);
            return view;
        }

        public static TView FontAwesomeBrandsRegular<TView>(this TView view, int text_size) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_BRANDS_REGULAR);
            view.TextSize = text_size;
            return view;
        }

        /// <summary>
        /// Like the other methods, this changes nothing but Typeface and, in the sized overload,
        /// TextSize; text color, gravity and padding stay as they were.
        /// </summary>
        public static TView FontAwesomeDuotoneSolid<TView>(this TView view) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_DUOTONE_SOLID);
            return view;
        }

        public static TView FontAwesomeDuotoneSolid<TView>(this TView view, int text_size) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_DUOTONE_SOLID);
            view.TextSize = text_size;
            return view;
        }

        /// <summary>
        /// Each variant reads its own UITheme.Font field. Pointing that field at another font
        /// affects only the calls made after the change, because views styled earlier keep the
        /// Typeface they were given.
        /// </summary>
        public static TView FontAwesomeFreeRegular<TView>(this TView view) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_FREE_REGULAR);
            return view;
        }

        public static TView FontAwesomeFreeRegular<TView>(this TView view, int text_size) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_FREE_REGULAR);
            view.TextSize = text_size;
            return view;
        }

        public static TView FontAwesomeFreeSolid<TView>(this TView view) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_FREE_SOLID);
            return view;
        }

        public static TView FontAwesomeFreeSolid<TView>(this TView view, int text_size) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.FONT_AWESOME_FREE_SOLID);
            view.TextSize = text_size;
            return view;
        }

        /// <summary>
        /// Montserrat variants set only the typeface; weight comes from the font file itself, not
        /// from a style flag.
        /// </summary>
        public static TView FontMontserratBold<TView>(this TView view) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.MONTSERRAT_BOLD);
            return view;
        }

        public static TView FontMontserratBold<TView>(this TView view, int text_size) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.MONTSERRAT_BOLD);
            view.TextSize = text_size;
            return view;
        }

        /// <summary>
        /// Extra light comes from the face that MONTSERRAT_EXTRA_LIGHT names, just as bold does
        /// from MONTSERRAT_BOLD, with no weight adjustment applied here.
        /// </summary>
        public static TView FontMontserratExtraLight<TView>(this TView view) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.MONTSERRAT_EXTRA_LIGHT);
            return view;
        }

        public static TView FontMontserratExtraLight<TView>(this TView view, int text_size) where TView : TextView
        {
            view.Typeface = view.Context.GetFont(UITheme.Font.MONTSERRAT_EXTRA_LIGHT);
            view.TextSize = text_size;
            return view;
        }
    }
}
