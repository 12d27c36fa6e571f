/*
 * Adds horizontal gaps between RecyclerView items by giving each item a left offset.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace TELNORO.Style.Android.UIKit
{
    public class UIHorizontalSpacingItemDecorator : RecyclerView.ItemDecoration
    {
        public int Spacing { get; set; }

        /// <summary>
        /// 設置每個item間隔
        /// </summary>
        /// <param name="spacing"></param>
        public UIHorizontalSpacingItemDecorator(int spacing)
        {
            Spacing = spacing;
        }

        /// <summary>
        /// rect: 對應的每個item的四個方向間隔
        /// view: 對應的每個item
        /// parent: 對應的 RecyclerView
        /// state: 對應的 RecyclerView 狀態
        /// </summary>
        public override void GetItemOffsets(Rect rect, View view, RecyclerView parent, RecyclerView.State state)
        {
            int position = parent.GetChildAdapterPosition(view);
            if (position == -1)
            {
                return;
            }
            // Only the left offset is set, so Spacing falls between items: with Spacing 20, the
            // first item gets 0 and every later one gets 20 pixels. A position of -1 means the
            // view has no adapter position, so its offsets are left as they are.
            rect.Left = position == 0 ? 0 : Spacing;
        }
    }
}
