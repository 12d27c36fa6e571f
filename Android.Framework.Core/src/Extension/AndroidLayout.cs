/*
 * Extension methods for Android views, layouts and text views. Subviews and AllSubviews read the
 * child hierarchy of a ViewGroup; other methods add or detach views, read positions as points, set
 * orientation, enabled state, padding and text size. The padding helpers fall into two families:
 * plain ones pass raw values straight to View.SetPadding, and the "Dp" ones first run each value
 * through ToDp. The partial-side variants read the view's current padding for the sides they leave
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Framework.Core.UIKit;
using Android.Widget;

namespace Android.Framework.Core.Extension
{
    public static class AndroidLayout
    {
        /// <summary>
        /// Copies the direct children into a new array, in child-index order. Later changes to the
        /// group do not alter an array that was already returned; a group with no children gives an
        /// empty array.
        /// </summary>
        public static View[] Subviews(this ViewGroup view) =>
            Enumerable.Range(0, view.ChildCount).Select(x => view.GetChildAt(x)).ToArray();

        /// <summary>
        /// Lazily yields the descendants of the group. Each direct child comes first, then whatever
        /// AndroidUtilities.Hierarchical yields for it. That call gets Subviews as the child
        /// selector and "is a ViewGroup" as the predicate. The tree is read as it is walked, so
        /// changing it during enumeration affects what comes out.
        /// </summary>
        public static IEnumerable<View> AllSubviews(this ViewGroup view)
        {
            foreach (View v in view.Subviews())
            {
                yield return v;
                foreach (View s in AndroidUtilities.Hierarchical<View>(v, x => (x as ViewGroup).Subviews(), x => x is ViewGroup))
                    yield return s;
            }
        }

        /// <summary>
        /// Appends each given view to the group in argument order, so the last argument ends up as
        /// the last child. Passing no views does nothing.
        /// </summary>
        public static void AddView(this ViewGroup view, params View[] views)
        {
            views.ToList().ForEach(x => view.AddView(x));
        }

        /// <summary>
        /// Detaches the view from its parent. Nothing happens when the view is null or its parent
        /// is not a ViewGroup, because the null-conditional calls stop there.
        /// </summary>
        public static void RemoveFromSuperview(this View view) =>
            (view?.Parent as ViewGroup)?.RemoveView(view);

        /// <summary>
        /// Android fills a two-element array with the x and y pixel position of the view's top-left
        /// corner within its window; it is wrapped here as an Android.Graphics.Point.
        /// </summary>
        public static Point GetLocationInWindow(this View view)
        {
            int[] array = new int[2];
            view.GetLocationInWindow(array);
            return new Point(array[0], array[1]);
        }

        /// <summary>
        /// Works like GetLocationInWindow, but the coordinates are relative to the whole screen, so
        /// they include any offset of the window itself.
        /// </summary>
        public static Point GetLocationOnScreen(this View view)
        {
            int[] array = new int[2];
            view.GetLocationOnScreen(array);
            return new Point(array[0], array[1]);
        }

        /// <summary>
        /// Returns the same layout so the call can be chained right after construction.
        /// </summary>
        public static LinearLayout SetOrientationVertical(this LinearLayout view)
        {
            view.Orientation = Orientation.Vertical;
            return view;
        }

        public static void SetOrientationHorizontal(this LinearLayout view) => view.Orientation = Orientation.Horizontal;

        /// <summary>
        /// Focus flags change only for clickable views. A non-clickable view keeps its Focusable
        /// and FocusableInTouchMode settings, while Enabled is set in every case.
        /// </summary>
        public static void SetEnabled(this View view, bool value)
        {
            if (view.Clickable)
                view.Focusable = view.FocusableInTouchMode = value;
            view.Enabled = value;
        }

        public static void SetPadding(this View view, int padding) =>
            view.SetPadding(padding, padding, padding, padding);

        /// <summary>
        /// Converts once and applies the same value to all four sides.
        /// </summary>
        public static void SetDpPadding(this View view, int padding)
        {
            padding = padding.ToDp();
            view.SetPadding(padding, padding, padding, padding);
        }

        public static void SetDpPadding(this View view, int left, int top, int right, int bottom) =>
            view.SetPadding(left.ToDp(), top.ToDp(), right.ToDp(), bottom.ToDp());

        public static void SetPadding(this View view, UIPadding padding) =>
            view.SetPadding(padding.Left, padding.Top, padding.Right, padding.Bottom);

        public static void SetDpPadding(this View view, UIPadding padding) =>
            view.SetPadding(padding.Left.ToDp(), padding.Top.ToDp(), padding.Right.ToDp(), padding.Bottom.ToDp());


        /// <summary>
        /// x fills both left and right and y fills top and bottom; for example SetPadding(8, 4)
        /// gives left 8, top 4, right 8, bottom 4.
        /// </summary>
        public static void SetPadding(this View view, int x, int y) => view.SetPadding(x, y, x, y);

        public static void SetDpPadding(this View view, int x, int y)
        {
            x = x.ToDp(); y = y.ToDp();
            view.SetPadding(x, y, x, y);
        }


        /// <summary>
        /// Changes only left and right. Top and bottom are read back from the view's current
        /// padding, so a view padded 2, 3, 4, 5 given Left 10 and Right 20 ends up 10, 3, 20, 5.
        /// </summary>
        public static void SetPaddingX(this View view, UIPadding padding) =>
            view.SetPadding(padding.Left, view.PaddingTop, padding.Right, view.PaddingBottom);

        /// <summary>
        /// Only the new left and right values go through ToDp. The top and bottom values read back
        /// from the view are reused as they are, without conversion.
        /// </summary>
        public static void SetDpPaddingX(this View view, UIPadding padding) =>
            view.SetPadding(padding.Left.ToDp(), view.PaddingTop, padding.Right.ToDp(), view.PaddingBottom);

        public static void SetPaddingX(this View view, int x) => view.SetPadding(x, view.PaddingTop, x, view.PaddingBottom);

        public static void SetDpPaddingX(this View view, int x)
        {
            x = x.ToDp();
            view.SetPadding(x, view.PaddingTop, x, view.PaddingBottom);
        }

        public static void SetPaddingX(this View view, int left, int right) => view.SetPadding(left, view.PaddingTop, right, view.PaddingBottom);

        public static void SetDpPaddingX(this View view, int left, int right) =>
            view.SetPadding(left.ToDp(), view.PaddingTop, right.ToDp(), view.PaddingBottom);


        /// <summary>
        /// Mirror of SetPaddingX: top and bottom come from the argument, while left and right keep
        /// the view's current values.
        /// </summary>
        public static void SetPaddingY(this View view, UIPadding padding) =>
            view.SetPadding(view.PaddingLeft, padding.Top, view.PaddingRight, padding.Bottom);

        public static void SetDpPaddingY(this View view, UIPadding padding) =>
            view.SetPadding(view.PaddingLeft, padding.Top.ToDp(), view.PaddingRight, padding.Bottom.ToDp());

        public static void SetPaddingY(this View view, int y) => view.SetPadding(view.PaddingLeft, y, view.PaddingRight, y);

        public static void SetDpPaddingY(this View view, int y)
        {
            y = y.ToDp();
            view.SetPadding(view.PaddingLeft, y, view.PaddingRight, y);
        }

        public static void SetPaddingY(this View view, int top, int bottom) => view.SetPadding(view.PaddingLeft, top, view.PaddingRight, bottom);

        public static void SetDpPaddingY(this View view, int top, int bottom) =>
            view.SetPadding(view.PaddingLeft, top.ToDp(), view.PaddingRight, bottom.ToDp());


        /// <summary>
        /// Each single-side setter keeps the other three sides as the view currently has them and
        /// replaces only its own side.
        /// </summary>
        public static void SetPaddingLeft(this View view, int left) => view.SetPadding(left, view.PaddingTop, view.PaddingRight, view.PaddingBottom);

        public static void SetDpPaddingLeft(this View view, int left) =>
            view.SetPadding(left.ToDp(), view.PaddingTop, view.PaddingRight, view.PaddingBottom);


        public static void SetPaddingTop(this View view, int top) => view.SetPadding(view.PaddingLeft, top, view.PaddingRight, view.PaddingBottom);

        public static void SetDpPaddingTop(this View view, int top) =>
            view.SetPadding(view.PaddingLeft, top.ToDp(), view.PaddingRight, view.PaddingBottom);


        public static void SetPaddingRight(this View view, int right) => view.SetPadding(view.PaddingLeft, view.PaddingTop, right, view.PaddingBottom);

        public static void SetDpPaddingRight(this View view, int right) =>
            view.SetPadding(view.PaddingLeft, view.PaddingTop, right.ToDp(), view.PaddingBottom);


        public static void SetPaddingBottom(this View view, int bottom) => view.SetPadding(view.PaddingLeft, view.PaddingTop, view.PaddingRight, bottom);

        public static void SetDpPaddingBottom(this View view, int bottom) =>
            view.SetPadding(view.PaddingLeft, view.PaddingTop, view.PaddingRight, bottom.ToDp());

        /// <summary>
        /// Resources.GetDimension returns the dimension resource already converted to pixels as a
        /// float. SetTextSize then reads that number in the given unit, so only with Px is the size
        /// applied exactly as the resource resolves.
        /// </summary>
        public static void SetDimensionTextSize(this TextView view, Context context, ComplexUnitType unit, int dimension_id) =>
            view.SetTextSize(unit, context.Resources.GetDimension(dimension_id));

        public static void SetDimensionFractionTextSize(this TextView view, Context context, int dimension_id) => view.SetDimensionTextSize(context, ComplexUnitType.Fraction, dimension_id);

        public static void SetDimensionPxTextSize(this TextView view, Context context, int dimension_id) => view.SetDimensionTextSize(context, ComplexUnitType.Px, dimension_id);

        public static void SetDimensionShiftTextSize(this TextView view, Context context, int dimension_id) =>
            view.SetDimensionTextSize(context, ComplexUnitType.Fraction, dimension_id);

        public static void SetDimensionDipTextSize(this TextView view, Context context, int dimension_id) => view.SetDimensionTextSize(context, ComplexUnitType.Dip, dimension_id);

        public static void SetDimensionFractionParentTextSize(this TextView view, Context context, int dimension_id) =>
            view.SetDimensionTextSize(context, ComplexUnitType.Dip, dimension_id);

        /// <summary>
        /// Passes the resolved pixel value with the Sp unit, so the user's font scale is applied on
        /// top of it.
        /// </summary>
        public static void SetDimensionSpTextSize(this TextView view, Context context, int dimension_id) => view.SetDimensionTextSize(context, ComplexUnitType.Sp, dimension_id);

        public static void SetDimensionPtTextSize(this TextView view, Context context, int dimension_id) => view.SetDimensionTextSize(context, ComplexUnitType.Pt, dimension_id);

        public static void SetDimensionInTextSize(this TextView view, Context context, int dimension_id) => view.SetDimensionTextSize(context, ComplexUnitType.In, dimension_id);

        public static void SetDimensionMmTextSize(this TextView view, Context context, int dimension_id) => view.SetDimensionTextSize(context, ComplexUnitType.Mm, dimension_id);

        public static void SetDimensionMaskTextSize(this TextView view, Context context, int dimension_id) =>
            view.SetDimensionTextSize(context, ComplexUnitType.Mask, dimension_id);
    }
}
