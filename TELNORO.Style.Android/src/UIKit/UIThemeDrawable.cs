/*
 * Builds Android background drawables from GradientDrawable shapes: ovals, rectangles with
 * optional rounded corners and borders, and a line. Each shape is either returned as is or wrapped
 * in a RippleDrawable that adds touch feedback. Every method creates new objects on each call and
 * keeps no shared state. Overloads differ only in which of corner radius, stroke width, stroke
 * color, fill and ripple tint the caller supplies. When the ripple or border color is omitted,
 * UITheme.Color.Ripple and UITheme.Color.Border are used, and dp sizes go through ToDp before they
 * reach the Android setters.
 */
using Android.Content.Res;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace TELNORO.Style.Android.UIKit
{
    /// <summary>
    /// Static factory with no fields. Any property the chosen overload does not set keeps its
    /// GradientDrawable default, so there is no stroke and corners are square unless a radius is
    /// passed. Because each call returns a new drawable, results can be given to separate views
    /// without one view's state changes showing on another.
    /// </summary>
    public static class UIThemeDrawable 
    {
        #region RippleDrawable

        #region Oval

        /// <summary>
        /// Transparent oval that shows only the ripple. RippleDrawable treats its third constructor
        /// argument as a mask, and only the mask's alpha matters, not its color. Without a mask,
        /// the ripple is clipped to the child layers, and a fully transparent background would hide
        /// it. So an opaque white oval is supplied to give the ripple a circular area to draw in.
        /// </summary>
        public static Drawable TransparentOvalRippleDrawable()
        {
            GradientDrawable rippleBackground = new GradientDrawable();
            GradientDrawable rippleContent = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Oval);
            rippleBackground.SetColor(Color.Transparent.ToColorStateList());

            // The mask must be an oval too; a mask left as the default rectangle would let the
            // ripple fill the view's whole rectangular bounds instead of the circle.
            rippleContent.SetShape(ShapeType.Oval);
            rippleContent.SetColor(Color.White.ToColorStateList());

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, rippleContent);
        }
        /// <summary>
        /// Same layers as the parameterless overload, but the ripple is tinted with ripple_color
        /// instead of UITheme.Color.Ripple. The white oval mask still decides where the ripple can
        /// appear.
        /// </summary>
        public static Drawable TransparentOvalRippleDrawable(Color ripple_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();
            GradientDrawable rippleContent = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Oval);
            rippleBackground.SetColor(Color.Transparent.ToColorStateList());

            rippleContent.SetShape(ShapeType.Oval);
            rippleContent.SetColor(Color.White.ToColorStateList());

            return new RippleDrawable(ripple_color.ToColorStateList(), rippleBackground, rippleContent);
        }

        /// <summary>
        /// Filled oval with no mask (the null third argument). RippleDrawable then clips the ripple
        /// to the drawn content, which is this oval, so the ripple stays inside the circle wherever
        /// background_color is opaque.
        /// </summary>
        public static Drawable SolidOvalRippleDrawable(Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Oval);
            rippleBackground.SetColor(background_color.ToColorStateList());

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// Takes the fill as a ColorStateList, so the fill can follow view states such as pressed
        /// or disabled. GradientDrawable.SetColor(ColorStateList) picks the entry that matches the
        /// drawable's current state.
        /// </summary>
        public static Drawable SolidOvalRippleDrawable(ColorStateList background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Oval);
            rippleBackground.SetColor(background_color);

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// Fill and ripple tint both come from the arguments, so no theme value is read.
        /// </summary>
        public static Drawable SolidOvalRippleDrawable(Color background_color, Color ripple_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Oval);
            rippleBackground.SetColor(background_color.ToColorStateList());

            return new RippleDrawable(ripple_color.ToColorStateList(), rippleBackground, content: null);
        }

        /// <summary>
        /// Oval with a border drawn in UITheme.Color.Border. SetStroke takes a pixel width, so
        /// stroke_width_dp goes through ToDp first; passing 0 adds an invisible zero-width border.
        /// </summary>
        public static Drawable SolidStrokeOvalRippleDrawable(int stroke_width_dp, Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Oval);
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), UITheme.Color.Border.ToColorStateList());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// The caller chooses the border color; the ripple tint still comes from the theme.
        /// </summary>
        public static Drawable SolidStrokeOvalRippleDrawable(int stroke_width_dp, Color stroke_color, Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Oval);
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), stroke_color.ToColorStateList());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// Border and fill are both ColorStateList, so either can change with view state, for
        /// example a different border color while the view is disabled.
        /// </summary>
        public static Drawable SolidStrokeOvalRippleDrawable(int stroke_width_dp, ColorStateList stroke_color, ColorStateList background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Oval);
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), stroke_color);
            rippleBackground.SetColor(background_color);

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// Fully specified oval: stroke width, border color, fill and ripple tint all come from the
        /// arguments, and none from UITheme.
        /// </summary>
        public static Drawable SolidStrokeOvalRippleDrawable(int stroke_width_dp, Color stroke_color, Color background_color, Color ripple_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Oval);
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), stroke_color.ToColorStateList());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return new RippleDrawable(ripple_color.ToColorStateList(), rippleBackground, content: null);
        }

        #endregion

        #region Rectangle

        /// <summary>
        /// Transparent rectangle that shows only the ripple. As with the oval, the opaque white
        /// mask is what makes the ripple visible despite the transparent background.
        /// </summary>
        public static Drawable TransparentRectangleRippleDrawable()
        {
            GradientDrawable rippleBackground = new GradientDrawable();
            GradientDrawable rippleContent = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetColor(Color.Transparent.ToColorStateList());

            // The mask gets no SetShape call because a new GradientDrawable is a rectangle by
            // default. It therefore already matches the background and covers the full bounds.
            rippleContent.SetColor(Color.White.ToColorStateList());

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, rippleContent);
        }
        /// <summary>
        /// Rounded variant: the mask gets the same radius as the background, otherwise the ripple
        /// would spill into the corners the background leaves empty. For corner_radius_dp 8, both
        /// layers receive the ToDp(8) radius.
        /// </summary>
        public static Drawable TransparentRectangleRippleDrawable(int corner_radius_dp)
        {
            GradientDrawable rippleBackground = new GradientDrawable();
            GradientDrawable rippleContent = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            // SetCornerRadius takes pixels, so the dp radius is converted with ToDp here and again
            // for the mask below.
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetColor(Color.Transparent.ToColorStateList());

            rippleContent.SetCornerRadius(corner_radius_dp.ToDp());
            rippleContent.SetColor(Color.White.ToColorStateList());

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, rippleContent);
        }
        /// <summary>
        /// Square-cornered transparent rectangle with a caller-chosen ripple tint; the
        /// default-rectangle mask bounds the ripple.
        /// </summary>
        public static Drawable TransparentRectangleRippleDrawable(Color ripple_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();
            GradientDrawable rippleContent = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetColor(Color.Transparent.ToColorStateList());

            rippleContent.SetColor(Color.White.ToColorStateList());

            return new RippleDrawable(ripple_color.ToColorStateList(), rippleBackground, rippleContent);
        }
        /// <summary>
        /// Rounded transparent rectangle with a caller-chosen ripple tint. Background and mask
        /// share one radius, so the ripple follows the rounded outline.
        /// </summary>
        public static Drawable TransparentRectangleRippleDrawable(int corner_radius_dp, Color ripple_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();
            GradientDrawable rippleContent = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetColor(Color.Transparent.ToColorStateList());

            rippleContent.SetCornerRadius(corner_radius_dp.ToDp());
            rippleContent.SetColor(Color.White.ToColorStateList());

            return new RippleDrawable(ripple_color.ToColorStateList(), rippleBackground, rippleContent);
        }

        /// <summary>
        /// Filled rectangle with the theme ripple and no mask, so the ripple is clipped to this
        /// rectangle, which spans the view's bounds.
        /// </summary>
        public static Drawable SolidRectangleRippleDrawable(Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetColor(background_color.ToColorStateList());

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// Same as above with a state-dependent fill taken from the ColorStateList.
        /// </summary>
        public static Drawable SolidRectangleRippleDrawable(ColorStateList background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetColor(background_color);

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// Rounded filled rectangle. Because the unmasked ripple is clipped to the drawn content,
        /// the rounded corners also clip the ripple.
        /// </summary>
        public static Drawable SolidRectangleRippleDrawable(int corner_radius_dp, Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// Rounded filled rectangle whose fill follows view state through the ColorStateList.
        /// </summary>
        public static Drawable SolidRectangleRippleDrawable(int corner_radius_dp, ColorStateList background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetColor(background_color);

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// Square filled rectangle with a caller-chosen ripple tint and no mask.
        /// </summary>
        public static Drawable SolidRectangleRippleDrawable(Color background_color, Color ripple_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetColor(background_color.ToColorStateList());

            return new RippleDrawable(ripple_color.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// Everything is passed as ColorStateList, including the ripple tint, which RippleDrawable
        /// can also vary by state.
        /// </summary>
        public static Drawable SolidRectangleRippleDrawable(ColorStateList background_color, ColorStateList ripple_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetColor(background_color);

            return new RippleDrawable(ripple_color, rippleBackground, content: null);
        }
        /// <summary>
        /// Same result as the previous overload, but content_drawable returns the very
        /// GradientDrawable used as the ripple's background. Calling SetColor or SetStroke on it
        /// later changes what this ripple draws without building a new one.
        /// </summary>
        public static Drawable SolidRectangleRippleDrawable(ColorStateList background_color, ColorStateList ripple_color, out GradientDrawable content_drawable)
        {
            // The chained assignment makes the local and the out value one object. A separate
            // GradientDrawable for the out parameter would not be part of the returned ripple, so
            // later changes to it would not show.
            GradientDrawable rippleBackground = content_drawable = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetColor(background_color);

            return new RippleDrawable(ripple_color, rippleBackground, content: null);
        }
        /// <summary>
        /// Rounded filled rectangle with Color arguments for both fill and ripple; the corners clip
        /// the unmasked ripple.
        /// </summary>
        public static Drawable SolidRectangleRippleDrawable(int corner_radius_dp, Color background_color, Color ripple_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return new RippleDrawable(ripple_color.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// Rounded rectangle with all colors as ColorStateList and no mask.
        /// </summary>
        public static Drawable SolidRectangleRippleDrawable(int corner_radius_dp, ColorStateList background_color, ColorStateList ripple_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetColor(background_color);

            return new RippleDrawable(ripple_color, rippleBackground, content: null);
        }
        /// <summary>
        /// Rounded version of the out overload: content_drawable is the background already set with
        /// the ToDp radius and fill, so callers only need to change what differs.
        /// </summary>
        public static Drawable SolidRectangleRippleDrawable(int corner_radius_dp, ColorStateList background_color, ColorStateList ripple_color, out GradientDrawable content_drawable)
        {
            GradientDrawable rippleBackground = content_drawable = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetColor(background_color);

            return new RippleDrawable(ripple_color, rippleBackground, content: null);
        }

        /// <summary>
        /// Rectangle with a theme-colored border and the theme ripple; only the stroke width and
        /// fill are chosen.
        /// </summary>
        public static Drawable SolidStrokeRectangleRippleDrawable(int stroke_width_dp, Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), UITheme.Color.Border.ToColorStateList());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// Same as above, but the fill follows view state.
        /// </summary>
        public static Drawable SolidStrokeRectangleRippleDrawable(int stroke_width_dp, ColorStateList background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), UITheme.Color.Border.ToColorStateList());
            rippleBackground.SetColor(background_color);

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// Square rectangle whose border color comes from the caller, while the ripple tint comes
        /// from the theme.
        /// </summary>
        public static Drawable SolidStrokeRectangleRippleDrawable(int stroke_width_dp, Color stroke_color, Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), stroke_color.ToColorStateList());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, content: null);
        }

        /// <summary>
        /// The two int parameters come in the order corner_radius_dp, then stroke_width_dp.
        /// Swapping them still compiles but produces a different shape, for example (8, 1) gives
        /// rounded corners with a thin border and (1, 8) gives a thick border with almost square
        /// corners.
        /// </summary>
        public static Drawable SolidStrokeRectangleRippleDrawable(int corner_radius_dp, int stroke_width_dp, Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), UITheme.Color.Border.ToColorStateList());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// Rounded, theme-bordered rectangle with a state-dependent fill.
        /// </summary>
        public static Drawable SolidStrokeRectangleRippleDrawable(int corner_radius_dp, int stroke_width_dp, ColorStateList background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), UITheme.Color.Border.ToColorStateList());
            rippleBackground.SetColor(background_color);

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// Rounded rectangle with a caller-chosen border color and the theme ripple.
        /// </summary>
        public static Drawable SolidStrokeRectangleRippleDrawable(int corner_radius_dp, int stroke_width_dp, Color stroke_color, Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), stroke_color.ToColorStateList());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// Like the previous overload, but the fill is a ColorStateList while the border stays a
        /// single Color.
        /// </summary>
        public static Drawable SolidStrokeRectangleRippleDrawable(int corner_radius_dp, int stroke_width_dp, Color stroke_color, ColorStateList background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), stroke_color.ToColorStateList());
            rippleBackground.SetColor(background_color);

            return new RippleDrawable(UITheme.Color.Ripple.ToColorStateList(), rippleBackground, content: null);
        }

        /// <summary>
        /// No corner radius: a square-cornered bordered rectangle in which stroke, fill and ripple
        /// colors are all supplied.
        /// </summary>
        public static Drawable SolidStrokeRectangleRippleDrawable(int stroke_width_dp, Color stroke_color, Color background_color, Color ripple_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), stroke_color.ToColorStateList());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return new RippleDrawable(ripple_color.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// The most complete Color overload. Each Color goes through ToColorStateList; otherwise it
        /// matches the all-ColorStateList overload below.
        /// </summary>
        public static Drawable SolidStrokeRectangleRippleDrawable(int corner_radius_dp, int stroke_width_dp, Color stroke_color, Color background_color, Color ripple_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), stroke_color.ToColorStateList());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return new RippleDrawable(ripple_color.ToColorStateList(), rippleBackground, content: null);
        }
        /// <summary>
        /// Like the overload above, except the border depends on selection. While the view is
        /// selected and enabled the stroke is transparent. When it is unselected, or selected but
        /// disabled, it keeps stroke_color. The state-dependent stroke is built as a UIColorState
        /// and everything is handed to the ColorStateList overload.
        /// </summary>
        public static Drawable SolidStrokeRectangleRippleDrawable2(int corner_radius_dp, int stroke_width_dp, Color stroke_color, Color background_color, Color ripple_color)
        {
            // Combined state sets are added before single ones. A selected, disabled view matches
            // both the Selected+Disabled entry (stroke_color) and the later lone Selected entry
            // (transparent), so keep this order when editing the entries.
            UIColorState stroke_color_state_list = new UIColorState()
                .SetColor(Color.Transparent, new UIControlState[] { UIControlState.Selected, UIControlState.Enabled })
                .SetColor(stroke_color, new UIControlState[] { UIControlState.Unselected, UIControlState.Disabled })
                .SetColor(stroke_color, new UIControlState[] { UIControlState.Selected, UIControlState.Disabled })
                .SetColor(Color.Transparent, new UIControlState[] { UIControlState.Selected })
                .SetColor(stroke_color, new UIControlState[] { UIControlState.Unselected })
                .SetColor(stroke_color, new UIControlState[] { UIControlState.Disabled });

            // The named arguments pick the overload whose stroke, fill and ripple parameters are
            // ColorStateList; stroke_color_state_list is passed there as the stroke color list.
            return SolidStrokeRectangleRippleDrawable(corner_radius_dp: corner_radius_dp,
                    stroke_width_dp: stroke_width_dp,
                    stroke_color: stroke_color_state_list,
                    background_color: background_color.ToColorStateList(),
                    ripple_color: ripple_color.ToColorStateList());
        }
        /// <summary>
        /// Base ColorStateList rectangle with corners, stroke, fill and ripple tint. The …2 variant
        /// prepares its state lists and delegates here.
        /// </summary>
        public static Drawable SolidStrokeRectangleRippleDrawable(int corner_radius_dp, int stroke_width_dp, ColorStateList stroke_color, ColorStateList background_color, ColorStateList ripple_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), stroke_color);
            rippleBackground.SetColor(background_color);

            return new RippleDrawable(ripple_color, rippleBackground, content: null);
        }
        /// <summary>
        /// Same as the overload above, plus content_drawable, the background layer itself. Callers
        /// can change its stroke or fill after creation and the ripple draws the change.
        /// </summary>
        public static Drawable SolidStrokeRectangleRippleDrawable(int corner_radius_dp, int stroke_width_dp, ColorStateList stroke_color, ColorStateList background_color, ColorStateList ripple_color, out GradientDrawable content_drawable)
        {
            GradientDrawable rippleBackground = content_drawable = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), stroke_color);
            rippleBackground.SetColor(background_color);

            return new RippleDrawable(ripple_color, rippleBackground, content: null);
        }

        #endregion

        #region Line

        /// <summary>
        /// Line shape: GradientDrawable draws a horizontal line through the vertical center of its
        /// bounds using the stroke paint. The visible line therefore comes from SetStroke, with
        /// width stroke passed through ToDp. background_color is used as the stroke color as well
        /// as the fill.
        /// </summary>
        public static Drawable SolidLineRippleDrawable(ColorStateList background_color, ColorStateList ripple_color, int stroke, out GradientDrawable content_drawable)
        {
            // As in the other out overloads, content_drawable is the same line drawable the ripple
            // wraps, so recoloring it changes the displayed line.
            GradientDrawable rippleBackground = content_drawable = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Line);
            rippleBackground.SetStroke(stroke.ToDp(), background_color);
            rippleBackground.SetColor(background_color);

            // No mask is given, so the ripple is clipped to what the line drawable draws.
            return new RippleDrawable(ripple_color, rippleBackground, content: null);
        }

        #endregion

        #endregion

        #region Drawable

        #region Oval

        /// <summary>
        /// From here on the shapes are returned directly as GradientDrawable, with no ripple
        /// wrapper. They give no touch feedback, but their ColorStateList fills still react to view
        /// state.
        /// </summary>
        public static Drawable SolidOvalDrawable(Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Oval);
            rippleBackground.SetColor(background_color.ToColorStateList());

            return rippleBackground;
        }
        /// <summary>
        /// Bordered oval without a ripple; stroke width goes through ToDp and both colors through
        /// ToColorStateList.
        /// </summary>
        public static Drawable SolidStrokeOvalDrawable(int stroke_width_dp, Color stroke_color, Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Oval);
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), stroke_color.ToColorStateList());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return rippleBackground;
        }

        #endregion

        #region Rectangle

        /// <summary>
        /// Plain filled rectangle with square corners and no border.
        /// </summary>
        public static Drawable SolidRectangleDrawable(Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetColor(background_color.ToColorStateList());

            return rippleBackground;
        }

        /// <summary>
        /// Filled rectangle with rounded corners; the dp radius goes through ToDp before
        /// SetCornerRadius.
        /// </summary>
        public static Drawable SolidRectangleDrawable(int corner_radius_dp, Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return rippleBackground;
        }

        /// <summary>
        /// Square rectangle bordered with UITheme.Color.Border, the same default border as the
        /// ripple overloads use.
        /// </summary>
        public static Drawable SolidStrokeRectangleDrawable(int stroke_width_dp, Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), UITheme.Color.Border.ToColorStateList());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return rippleBackground;
        }
        /// <summary>
        /// Square rectangle with a caller-chosen border color.
        /// </summary>
        public static Drawable SolidStrokeRectangleDrawable(int stroke_width_dp, Color stroke_color, Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), stroke_color.ToColorStateList());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return rippleBackground;
        }

        /// <summary>
        /// Rounded rectangle with a theme border. As with the ripple overloads, the radius comes
        /// before the stroke width among the int arguments.
        /// </summary>
        public static Drawable SolidStrokeRectangleDrawable(int corner_radius_dp, int stroke_width_dp, Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), UITheme.Color.Border.ToColorStateList());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return rippleBackground;
        }
        /// <summary>
        /// Rounded rectangle with a caller-chosen border and fill, both passed through
        /// ToColorStateList.
        /// </summary>
        public static Drawable SolidStrokeRectangleDrawable(int corner_radius_dp, int stroke_width_dp, Color stroke_color, Color background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), stroke_color.ToColorStateList());
            rippleBackground.SetColor(background_color.ToColorStateList());

            return rippleBackground;
        }
        /// <summary>
        /// Same as above, but the fill is a ColorStateList, so it can follow view state while the
        /// border stays one color.
        /// </summary>
        public static Drawable SolidStrokeRectangleDrawable(int corner_radius_dp, int stroke_width_dp, Color stroke_color, ColorStateList background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetCornerRadius(corner_radius_dp.ToDp());
            rippleBackground.SetStroke(stroke_width_dp.ToDp(), stroke_color.ToColorStateList());
            rippleBackground.SetColor(background_color);

            return rippleBackground;
        }

        /// <summary>
        /// Filled oval whose fill follows view state; there is no ripple.
        /// </summary>
        public static Drawable SolidOvalDrawable(ColorStateList background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Oval);
            rippleBackground.SetColor(background_color);

            return rippleBackground;
        }
        /// <summary>
        /// Square filled rectangle whose fill follows view state; there is no ripple.
        /// </summary>
        public static Drawable SolidRectangleDrawable(ColorStateList background_color)
        {
            GradientDrawable rippleBackground = new GradientDrawable();

            rippleBackground.SetShape(ShapeType.Rectangle);
            rippleBackground.SetColor(background_color);

            return rippleBackground;
        }

        #endregion

        #endregion
    }
}
