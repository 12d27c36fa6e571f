/*
 * Adds vertical space above every RecyclerView item except the first.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace TELNORO.Style.Android.UIKit
{
    public class UIVerticalSpacingItemDecorator : RecyclerView.ItemDecoration
    {
        public int Spacing { get; set; }

        public UIVerticalSpacingItemDecorator(int spacing)
        {
            this.Spacing = spacing;
        }

        public override void GetItemOffsets(Rect rect, View view, RecyclerView parent, RecyclerView.State state)
        {
            var viewPosition = parent.GetChildAdapterPosition(view);
            // Items without an adapter position, reported as -1, keep whatever offsets rect
            // already holds.
            if (viewPosition == -1)
            {
                return;
            }

            // Only the top offset is set, in pixels: with Spacing 16, items 0, 1 and 2 get tops of
            // 0, 16 and 16.
            rect.Top = viewPosition == 0 ? 0 :  Spacing;
        }
    }
}
