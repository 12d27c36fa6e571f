/*
 * An immutable set of four edge insets, left, top, right and bottom, set once through the
 * constructor; Empty holds all zeros.
 */
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace Android.Framework.Core.UIKit
{
    public struct UIPadding
    {
        public static UIPadding Empty = new UIPadding(0, 0, 0, 0);

        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }

        public UIPadding(int left, int top, int right, int bottom) {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
