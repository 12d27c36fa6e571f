/*
 * Text span that applies one fixed Typeface to its text both when measuring and when drawing, so
 * laid-out widths match the drawn glyphs.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;

namespace Android.Framework.Core.UIKit
{
    public class UITypefaceSpan : MetricAffectingSpan
    {
        public Typeface Typeface { get; }

        public UITypefaceSpan(Typeface typeface)
        {
            Typeface = typeface;
        }

        public override void UpdateDrawState(TextPaint text_paint)
        {
            text_paint.SetTypeface(Typeface);
        }

        public override void UpdateMeasureState(TextPaint text_paint)
        {
            text_paint.SetTypeface(Typeface);
        }
    }
}
