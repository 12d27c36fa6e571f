/*
 * Extension methods that set margins, a RelativeLayout rule or a LinearLayout weight on layout
 * params and then return those same params, so the calls can be chained. The Dp variants pass
 * every value through AndroidUtilities.ToDp before storing it. SetMarginRight stores its value
 * unchanged.
 */
using Android.Views;
using Android.Widget;

namespace Android.Framework.Core.Extension
{
    /// <summary>
    /// The margin, rule and weight helpers of <see cref="AndroidLayoutParams"/> in the form that
    /// takes the params themselves, for a chain after SetXxx&lt;TLayoutParameter&gt;(), as in
    /// view.SetWrapContent&lt;RelativeLayout.LayoutParams&gt;().SetDpMargin(0, 0, 5, 5).AddRelativeRule(...).
    /// Each returns the params it was given.
    /// </summary>
    public static class AndroidMarginLayoutParams
    {
        public static TLayoutParameter SetDpMargin<TLayoutParameter>(this TLayoutParameter layout, int left, int top, int right, int bottom)
             where TLayoutParameter : ViewGroup.MarginLayoutParams
        {
            // SetMargins writes all four sides at once, so any single-side margin set earlier in
            // the chain is overwritten.
            layout.SetMargins(AndroidUtilities.ToDp(left), AndroidUtilities.ToDp(top), AndroidUtilities.ToDp(right), AndroidUtilities.ToDp(bottom));
            return layout;
        }

        public static TLayoutParameter SetDpMarginLeft<TLayoutParameter>(this TLayoutParameter layout, int left)
             where TLayoutParameter : ViewGroup.MarginLayoutParams
        {
            layout.LeftMargin = AndroidUtilities.ToDp(left);
            return layout;
        }

        public static TLayoutParameter SetMarginRight<TLayoutParameter>(this TLayoutParameter layout, int right)
             where TLayoutParameter : ViewGroup.MarginLayoutParams
        {
            // The value is stored as pixels with no conversion. This fits values that are already
            // converted, such as UIHomeReportViewHolder.ItemSpacingX, which is ToDp(10).
            layout.RightMargin = right;
            return layout;
        }

        public static TLayoutParameter SetDpMarginRight<TLayoutParameter>(this TLayoutParameter layout, int right)
             where TLayoutParameter : ViewGroup.MarginLayoutParams
        {
            layout.RightMargin = AndroidUtilities.ToDp(right);
            return layout;
        }

        public static TLayoutParameter SetDpMarginBottom<TLayoutParameter>(this TLayoutParameter layout, int bottom)
             where TLayoutParameter : ViewGroup.MarginLayoutParams
        {
            layout.BottomMargin = AndroidUtilities.ToDp(bottom);
            return layout;
        }

        public static RelativeLayout.LayoutParams AddRelativeRule(this RelativeLayout.LayoutParams layout, LayoutRules rules)
        {
            // The rule is added alongside any rules already on the params.
            layout.AddRule(rules);
            return layout;
        }

        public static LinearLayout.LayoutParams SetLinearWeight(this LinearLayout.LayoutParams layout, float weight)
        {
            // A LinearLayout child with a weight shares the leftover space in proportion to that
            // weight.
            layout.Weight = weight;
            return layout;
        }
    }
}
