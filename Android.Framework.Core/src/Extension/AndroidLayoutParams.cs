/*
 * Extension methods that give Android views their layout params in code and then adjust size,
 * margins and parent-specific settings, mostly in chains of calls. The size setters come in two
 * kinds: the view form replaces the params with plain MarginLayoutParams and returns the view,
 * while the form with a params type argument goes through CreateLayoutParams, which builds that
 * exact params class, assigns it to the view and returns it. The later setters for size, margins
 * and parent settings read or cast the view's current LayoutParameters, so a creator must run
 * first and the params must be of the matching kind. The Dp forms pass each size or margin through
 * AndroidUtilities.ToDp before storing it.
 */
using System.Linq;
using Android.Views;
using Android.Widget;
using android_app = Android.App;
using android_graphics = Android.Graphics;
using ConstraintLayoutWidget = AndroidX.ConstraintLayout.Widget.ConstraintLayout;

namespace Android.Framework.Core.Extension
{
    public static class AndroidLayoutParams
    {
        /// <summary>
        /// Same value as the platform's MATCH_PARENT; as a width or height it asks to fill the
        /// parent.
        /// </summary>
        public const int MatchParent = -1;

        /// <summary>
        /// Same value as the platform's WRAP_CONTENT; as a size it asks for just the room the
        /// content needs.
        /// </summary>
        public const int WrapContent = -2;

        /// <summary>
        /// Uses the no-argument constructor, so no size is given here; SetGridColumnSpec and
        /// SetGridRowSpec need these params because they cast to GridLayout params.
        /// </summary>
        public static void SetGridLayoutParams(this View view)
        {
            view.LayoutParameters = new GridLayout.LayoutParams();
        }

        /// <summary>
        /// Sizes are stored as given; SetDpLayoutParams is the form that passes them through ToDp.
        /// </summary>
        public static void SetLayoutParams(this View view, int width, int height)
        {
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(width, height);
        }

        /// <summary>
        /// Returns the same view so calls can chain, e.g. view.SetDpLayoutParams(100,
        /// 40).SetDpMarginTop(8); the new MarginLayoutParams replace any earlier params, dropping
        /// their margins and rules.
        /// </summary>
        public static TView SetDpLayoutParams<TView>(this TView view, int width, int height)
             where TView : View
        {
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(AndroidUtilities.ToDp(width), AndroidUtilities.ToDp(height));
            return view;
        }

        /// <summary>
        /// The params class built depends only on the type argument, e.g.
        /// SetLayoutParams&lt;LinearLayout.LayoutParams&gt;(200, WrapContent) assigns LinearLayout
        /// params of 200 by -2 and returns them. The argument cannot be inferred, so this overload
        /// is reached only by naming the params type.
        /// </summary>
        public static TLayoutParameter SetLayoutParams<TLayoutParameter>(this View view, int width, int height)
             where TLayoutParameter : ViewGroup.LayoutParams
        {
            return CreateLayoutParams<TLayoutParameter>(view, width, height);
        }

        /// <summary>
        /// Both sizes go through ToDp before CreateLayoutParams picks the params class.
        /// </summary>
        public static TLayoutParameter SetDpLayoutParams<TLayoutParameter>(this View view, int width, int height)
             where TLayoutParameter : ViewGroup.LayoutParams
        {
            return CreateLayoutParams<TLayoutParameter>(view, AndroidUtilities.ToDp(width), AndroidUtilities.ToDp(height));
        }

        /// <summary>
        /// With no type argument, TView is inferred from the receiver and this form is chosen;
        /// naming a params type instead selects the overload that returns params.
        /// </summary>
        public static TView SetMatchParent<TView>(this TView view)
             where TView : View
        {
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(MatchParent, MatchParent);
            return view;
        }

        /// <summary>
        /// Returns the new params rather than the view, so constraints can follow directly, e.g.
        /// SetMatchParent&lt;ConstraintLayoutWidget.LayoutParams&gt;().TopToTop(parent).
        /// </summary>
        public static TLayoutParameter SetMatchParent<TLayoutParameter>(this View view)
             where TLayoutParameter : ViewGroup.LayoutParams
        {
            return CreateLayoutParams<TLayoutParameter>(view, MatchParent, MatchParent);
        }

        /// <summary>
        /// WrapContent (-2) in both directions; earlier params, margins included, are replaced.
        /// </summary>
        public static TView SetWrapContent<TView>(this TView view)
             where TView : View
        {
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(WrapContent, WrapContent);
            return view;
        }

        public static TLayoutParameter SetWrapContent<TLayoutParameter>(this View view)
             where TLayoutParameter : ViewGroup.LayoutParams
        {
            return CreateLayoutParams<TLayoutParameter>(view, WrapContent, WrapContent);
        }

        /// <summary>
        /// Full parent width with height from the content, i.e. MarginLayoutParams(-1, -2).
        /// </summary>
        public static TView SetWidthMatchParentHeightWrapContent<TView>(this TView view)
             where TView : View
        {
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(MatchParent, WrapContent);
            return view;
        }

        public static TLayoutParameter SetWidthMatchParentHeightWrapContent<TLayoutParameter>(this View view)
             where TLayoutParameter : ViewGroup.LayoutParams
        {
            return CreateLayoutParams<TLayoutParameter>(view, MatchParent, WrapContent);
        }

        public static TView SetWidthWrapContentHeightMatchParent<TView>(this TView view)
             where TView : View
        {
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(WrapContent, MatchParent);
            return view;
        }

        public static TLayoutParameter SetWidthWrapContentHeightMatchParent<TLayoutParameter>(this View view)
             where TLayoutParameter : ViewGroup.LayoutParams
        {
            return CreateLayoutParams<TLayoutParameter>(view, WrapContent, MatchParent);
        }

        /// <summary>
        /// Height is stored as given, and nothing is returned, so this form cannot start a chain.
        /// </summary>
        public static void SetWidthMatchParent(this View view, int height)
        {
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(MatchParent, height);
        }

        public static TView SetDpWidthMatchParent<TView>(this TView view, int height)
             where TView : View
        {
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(MatchParent, AndroidUtilities.ToDp(height));
            return view;
        }

        /// <summary>
        /// The default height 0 is stored as is; under a ConstraintLayout that means match
        /// constraints, as with SetWidthWrapContent.
        /// </summary>
        public static TLayoutParameter SetWidthMatchParent<TLayoutParameter>(this View view, int height = 0)
             where TLayoutParameter : ViewGroup.LayoutParams
        {
            return CreateLayoutParams<TLayoutParameter>(view, MatchParent, height);
        }

        public static TLayoutParameter SetDpWidthMatchParent<TLayoutParameter>(this View view, int height)
             where TLayoutParameter : ViewGroup.LayoutParams
        {
            return CreateLayoutParams<TLayoutParameter>(view, MatchParent, AndroidUtilities.ToDp(height));
        }

        /// <summary>
        /// Without a height the height is 0, which a ConstraintLayout reads as "match
        /// constraints".
        /// </summary>
        public static TView SetWidthWrapContent<TView>(this TView view, int height = 0)
             where TView : View
        {
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(WrapContent, height);
            return view;
        }

        /// <summary>
        /// Returns nothing, so unlike the generic Dp forms it cannot start a chain.
        /// </summary>
        public static void SetDpWidthWrapContent(this View view, int height)
        {
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(WrapContent, AndroidUtilities.ToDp(height));
        }

        public static TLayoutParameter SetWidthWrapContent<TLayoutParameter>(this View view, int height = 0)
             where TLayoutParameter : ViewGroup.LayoutParams
        {
            return CreateLayoutParams<TLayoutParameter>(view, WrapContent, height);
        }

        public static TLayoutParameter SetDpWidthWrapContent<TLayoutParameter>(this View view, int height)
             where TLayoutParameter : ViewGroup.LayoutParams
        {
            return CreateLayoutParams<TLayoutParameter>(view, WrapContent, AndroidUtilities.ToDp(height));
        }

        public static void SetHeightMatchParent(this View view, int width)
        {
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(width, MatchParent);
        }

        /// <summary>
        /// Only the width goes through ToDp; the height stays MatchParent (-1).
        /// </summary>
        public static void SetDpHeightMatchParent(this View view, int width)
        {
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(AndroidUtilities.ToDp(width), MatchParent);
        }

        public static TLayoutParameter SetHeightMatchParent<TLayoutParameter>(this View view, int width)
             where TLayoutParameter : ViewGroup.LayoutParams
        {
            return CreateLayoutParams<TLayoutParameter>(view, width, MatchParent);
        }

        public static TLayoutParameter SetDpHeightMatchParent<TLayoutParameter>(this View view, int width)
             where TLayoutParameter : ViewGroup.LayoutParams
        {
            return CreateLayoutParams<TLayoutParameter>(view, AndroidUtilities.ToDp(width), MatchParent);
        }

        /// <summary>
        /// Without a width the width is 0, which a ConstraintLayout reads as "match constraints".
        /// </summary>
        public static TView SetHeightWrapContent<TView>(this TView view, int width = 0)
             where TView : View
        {
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(width, WrapContent);
            return view;
        }

        /// <summary>
        /// Only the width goes through ToDp; the height stays WrapContent (-2).
        /// </summary>
        public static void SetDpHeightWrapContent(this View view, int width)
        {
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(AndroidUtilities.ToDp(width), WrapContent);
        }

        public static TLayoutParameter SetHeightWrapContent<TLayoutParameter>(this View view, int width = 0)
             where TLayoutParameter : ViewGroup.LayoutParams
        {
            return CreateLayoutParams<TLayoutParameter>(view, width, WrapContent);
        }

        public static TLayoutParameter SetDpHeightWrapContent<TLayoutParameter>(this View view, int width)
             where TLayoutParameter : ViewGroup.LayoutParams
        {
            return CreateLayoutParams<TLayoutParameter>(view, AndroidUtilities.ToDp(width), WrapContent);
        }

        /// <summary>
        /// Rebuilds the view's params as TLayoutParameter, keeping only the current width and
        /// height; margins, gravity, weight and rules of the old params are not copied. E.g.
        /// MarginLayoutParams(-1, -2) with a left margin of 16 becomes ConstraintLayout params of
        /// -1 by -2 with no margin. LayoutParameters must already be set, since Width and Height
        /// are read from it.
        /// </summary>
        public static TLayoutParameter LayoutTransform<TLayoutParameter>(this View view)
             where TLayoutParameter : ViewGroup.LayoutParams
        {
            return CreateLayoutParams<TLayoutParameter>(view, view.LayoutParameters.Width, view.LayoutParameters.Height);
        }

        /// <summary>
        /// Changes the existing params in place, so their class, margins and rules are kept; with
        /// no params yet it throws. Unlike assigning LayoutParameters, editing fields does not by
        /// itself request a new layout.
        /// </summary>
        public static void SetLayoutSize(this View view, int width, int height)
        {
            view.LayoutParameters.Width = width;
            view.LayoutParameters.Height = height;
        }

        /// <summary>
        /// Each value goes through ToDp, so the sentinels -1 and -2 would be converted too; they
        /// belong with SetLayoutSize.
        /// </summary>
        public static void SetDpLayoutSize(this View view, int width, int height)
        {
            view.LayoutParameters.Width = AndroidUtilities.ToDp(width);
            view.LayoutParameters.Height = AndroidUtilities.ToDp(height);
        }

        /// <summary>
        /// Leaves the height and every other field as they were; params must already be set.
        /// </summary>
        public static void SetLayoutWidth(this View view, int width)
        {
            view.LayoutParameters.Width = width;
        }

        public static void SetDpLayoutWidth(this View view, int width)
        {
            view.LayoutParameters.Width = AndroidUtilities.ToDp(width);
        }

        public static void SetLayoutHeight(this View view, int height)
        {
            view.LayoutParameters.Height = height;
        }

        public static void SetDpLayoutHeight(this View view, int height)
        {
            view.LayoutParameters.Height = AndroidUtilities.ToDp(height);
        }

        /// <summary>
        /// The anchor is stored as view.Id at call time, so the target's Id must be assigned first;
        /// an Id set afterwards is not seen. Returns the same params so several constraints can be
        /// chained.
        /// </summary>
        public static ConstraintLayoutWidget.LayoutParams StartToStart(this ConstraintLayoutWidget.LayoutParams layout, View view)
        {
            layout.StartToStart = view.Id;
            return layout;
        }

        public static ConstraintLayoutWidget.LayoutParams StartToEnd(this ConstraintLayoutWidget.LayoutParams layout, View view)
        {
            layout.StartToEnd = view.Id;
            return layout;
        }

        public static ConstraintLayoutWidget.LayoutParams EndToEnd(this ConstraintLayoutWidget.LayoutParams layout, View view)
        {
            layout.EndToEnd = view.Id;
            return layout;
        }

        public static ConstraintLayoutWidget.LayoutParams EndToStart(this ConstraintLayoutWidget.LayoutParams layout, View view)
        {
            layout.EndToStart = view.Id;
            return layout;
        }

        /// <summary>
        /// Left and right constraints are absolute, while the start and end ones above follow the
        /// layout direction.
        /// </summary>
        public static ConstraintLayoutWidget.LayoutParams LeftToLeft(this ConstraintLayoutWidget.LayoutParams layout, View view)
        {
            layout.LeftToLeft = view.Id;
            return layout;
        }

        public static ConstraintLayoutWidget.LayoutParams LeftToRight(this ConstraintLayoutWidget.LayoutParams layout, View view)
        {
            layout.LeftToRight = view.Id;
            return layout;
        }

        public static ConstraintLayoutWidget.LayoutParams TopToTop(this ConstraintLayoutWidget.LayoutParams layout, View view)
        {
            layout.TopToTop = view.Id;
            return layout;
        }

        /// <summary>
        /// Puts this view's top against the target's bottom, which stacks it below the target.
        /// </summary>
        public static ConstraintLayoutWidget.LayoutParams TopToBottom(this ConstraintLayoutWidget.LayoutParams layout, View view)
        {
            layout.TopToBottom = view.Id;
            return layout;
        }

        public static ConstraintLayoutWidget.LayoutParams RightToRight(this ConstraintLayoutWidget.LayoutParams layout, View view)
        {
            layout.RightToRight = view.Id;
            return layout;
        }

        public static ConstraintLayoutWidget.LayoutParams RightToLeft(this ConstraintLayoutWidget.LayoutParams layout, View view)
        {
            layout.RightToLeft = view.Id;
            return layout;
        }

        public static ConstraintLayoutWidget.LayoutParams BottomToBottom(this ConstraintLayoutWidget.LayoutParams layout, View view)
        {
            layout.BottomToBottom = view.Id;
            return layout;
        }

        public static ConstraintLayoutWidget.LayoutParams BottomToTop(this ConstraintLayoutWidget.LayoutParams layout, View view)
        {
            layout.BottomToTop = view.Id;
            return layout;
        }

        /// <summary>
        /// The view forms start a chain on the view itself, as in
        /// view.SetWrapContent().TopToTop(parent). Params of another kind are first rebuilt as
        /// ConstraintLayout params (see LayoutTransform); those params are returned, so the chain
        /// goes on with the forms above.
        /// </summary>
        public static ConstraintLayoutWidget.LayoutParams LeftToLeft(this View layout_view, View view) => ConstraintLayoutParams(layout_view).LeftToLeft(view);

        public static ConstraintLayoutWidget.LayoutParams RightToRight(this View layout_view, View view) => ConstraintLayoutParams(layout_view).RightToRight(view);

        public static ConstraintLayoutWidget.LayoutParams TopToTop(this View layout_view, View view) => ConstraintLayoutParams(layout_view).TopToTop(view);

        public static ConstraintLayoutWidget.LayoutParams TopToBottom(this View layout_view, View view) => ConstraintLayoutParams(layout_view).TopToBottom(view);

        public static ConstraintLayoutWidget.LayoutParams BottomToBottom(this View layout_view, View view) => ConstraintLayoutParams(layout_view).BottomToBottom(view);

        /// <summary>
        /// Reuses the view's params when they already are ConstraintLayout params, so earlier
        /// constraints stay; otherwise LayoutTransform assigns new ones. E.g. after
        /// view.SetWrapContent(), the first TopToTop(parent) turns MarginLayoutParams(-2, -2) into
        /// ConstraintLayout params of -2 by -2, and a later LeftToLeft(parent) edits that same
        /// object. Margins set before this first rebuild are lost, so set them afterwards.
        /// </summary>
        private static ConstraintLayoutWidget.LayoutParams ConstraintLayoutParams(View view) =>
            view.LayoutParameters as ConstraintLayoutWidget.LayoutParams ?? view.LayoutTransform<ConstraintLayoutWidget.LayoutParams>();

        /// <summary>
        /// Casts to MarginLayoutParams, which the params from every creator here are except plain
        /// ViewGroup.LayoutParams; with those the cast throws. All four sides get the same value.
        /// </summary>
        public static void SetMargin(this View view, int margin)
        {
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).SetMargins(margin, margin, margin, margin);
        }

        /// <summary>
        /// The value is converted once and the result used for all four sides.
        /// </summary>
        public static void SetDpMargin(this View view, int margin)
        {
            margin = AndroidUtilities.ToDp(margin);
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).SetMargins(margin, margin, margin, margin);
        }

        public static void SetMargin(this View view, int left, int top, int right, int bottom)
        {
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).SetMargins(left, top, right, bottom);
        }

        public static void SetDpMargin(this View view, int left, int top, int right, int bottom)
        {
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).SetMargins(AndroidUtilities.ToDp(left), AndroidUtilities.ToDp(top), AndroidUtilities.ToDp(right), AndroidUtilities.ToDp(bottom));
        }

        /// <summary>
        /// x goes to left and right, y to top and bottom; e.g. SetMargin(16, 8) gives left = right
        /// = 16 and top = bottom = 8.
        /// </summary>
        public static void SetMargin(this View view, int x, int y)
        {
            var obj = (ViewGroup.MarginLayoutParams)view.LayoutParameters;
            obj.LeftMargin = obj.RightMargin = x;
            obj.TopMargin = obj.BottomMargin = y;
        }

        public static void SetDpMargin(this View view, int x, int y)
        {
            var obj = (ViewGroup.MarginLayoutParams)view.LayoutParameters;
            obj.LeftMargin = obj.RightMargin = AndroidUtilities.ToDp(x);
            obj.TopMargin = obj.BottomMargin = AndroidUtilities.ToDp(y);
        }

        /// <summary>
        /// Only left and right change; top and bottom keep whatever they held.
        /// </summary>
        public static void SetMarginX(this View view, int x)
        {
            var obj = (ViewGroup.MarginLayoutParams)view.LayoutParameters;
            obj.LeftMargin = obj.RightMargin = x;
        }

        /// <summary>
        /// Generic so the caller's view type comes back for chaining, which the neighbouring void
        /// forms do not allow.
        /// </summary>
        public static TView SetDpMarginX<TView>(this TView view, int x)
             where TView : View
        {
            var obj = (ViewGroup.MarginLayoutParams)view.LayoutParameters;
            obj.LeftMargin = obj.RightMargin = AndroidUtilities.ToDp(x);
            return view;
        }

        public static void SetMarginX(this View view, int left, int right)
        {
            var obj = (ViewGroup.MarginLayoutParams)view.LayoutParameters;
            obj.LeftMargin = left;
            obj.RightMargin = right;
        }

        public static void SetDpMarginX(this View view, int left, int right)
        {
            var obj = (ViewGroup.MarginLayoutParams)view.LayoutParameters;
            obj.LeftMargin = AndroidUtilities.ToDp(left);
            obj.RightMargin = AndroidUtilities.ToDp(right);
        }

        /// <summary>
        /// Only top and bottom change; left and right are kept.
        /// </summary>
        public static void SetMarginY(this View view, int y)
        {
            var obj = (ViewGroup.MarginLayoutParams)view.LayoutParameters;
            obj.TopMargin = obj.BottomMargin = y;
        }

        public static void SetDpMarginY(this View view, int y)
        {
            var obj = (ViewGroup.MarginLayoutParams)view.LayoutParameters;
            obj.TopMargin = obj.BottomMargin = AndroidUtilities.ToDp(y);
        }

        public static void SetMarginY(this View view, int top, int bottom)
        {
            var obj = (ViewGroup.MarginLayoutParams)view.LayoutParameters;
            obj.TopMargin = top;
            obj.BottomMargin = bottom;
        }

        public static void SetDpMarginY(this View view, int top, int bottom)
        {
            var obj = (ViewGroup.MarginLayoutParams)view.LayoutParameters;
            obj.TopMargin = AndroidUtilities.ToDp(top);
            obj.BottomMargin = AndroidUtilities.ToDp(bottom);
        }

        public static void SetMarginLeft(this View view, int left)
        {
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).LeftMargin = left;
        }

        /// <summary>
        /// The plain form, for passing as an Action&lt;View, int&gt;.
        /// </summary>
        public static void SetDpMarginLeft(View view, int left) => SetDpMarginLeft<View>(view, left);

        /// <summary>
        /// Returns the view for chaining; the plain form above calls this with TView as View and
        /// drops the result.
        /// </summary>
        public static TView SetDpMarginLeft<TView>(this TView view, int left)
             where TView : View
        {
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).LeftMargin = AndroidUtilities.ToDp(left);
            return view;
        }

        public static void SetMarginTop(this View view, int top)
        {
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).TopMargin = top;
        }

        /// <summary>
        /// The plain form, for passing as an Action&lt;View, int&gt;.
        /// </summary>
        public static void SetDpMarginTop(View view, int top) => SetDpMarginTop<View>(view, top);

        public static TView SetDpMarginTop<TView>(this TView view, int top)
             where TView : View
        {
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).TopMargin = AndroidUtilities.ToDp(top);
            return view;
        }

        public static void SetMarginRight(this View view, int right)
        {
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).RightMargin = right;
        }

        public static void SetDpMarginRight(this View view, int right)
        {
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).RightMargin = AndroidUtilities.ToDp(right);
        }

        public static void SetMarginBottom(this View view, int bottom)
        {
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).BottomMargin = bottom;
        }

        public static void SetDpMarginBottom(this View view, int bottom)
        {
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).BottomMargin = AndroidUtilities.ToDp(bottom);
        }

        /// <summary>
        /// Start and end margins follow the layout direction, so in a right-to-left layout a start
        /// margin sits on the right.
        /// </summary>
        public static void SetMarginStart(this View view, int start)
        {
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).MarginStart = start;
        }

        public static void SetDpMarginStart(this View view, int start)
        {
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).MarginStart = AndroidUtilities.ToDp(start);
        }

        public static void SetMarginEnd(this View view, int end)
        {
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).MarginEnd = end;
        }

        public static void SetDpMarginEnd(this View view, int end)
        {
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).MarginEnd = AndroidUtilities.ToDp(end);
        }

        /// <summary>
        /// The direction is stored on the params, not on the view itself.
        /// </summary>
        public static void SetLayoutDirection(this View view, LayoutDirection direction)
        {
            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).LayoutDirection = direction;
        }

        /// <summary>
        /// Needs LinearLayout params, e.g. from SetMatchParent&lt;LinearLayout.LayoutParams&gt;();
        /// with any other params class the cast throws. The default weight 1 lets the view take a
        /// share of the leftover space.
        /// </summary>
        public static void SetLinearWeight(this View view, float weight = 1f)
        {
            ((LinearLayout.LayoutParams)view.LayoutParameters).Weight = weight;
        }

        public static void SetLinearGravity(this View view, GravityFlags gravity)
        {
            ((LinearLayout.LayoutParams)view.LayoutParameters).Gravity = gravity;
        }

        /// <summary>
        /// Needs FrameLayout params; the gravity places the child inside the frame.
        /// </summary>
        public static void SetFrameGravity(this View view, GravityFlags gravity)
        {
            ((FrameLayout.LayoutParams)view.LayoutParameters).Gravity = gravity;
        }

        /// <summary>
        /// The RelativeLayout helpers cast to RelativeLayout params and throw on any other kind, so
        /// create them first with a RelativeLayout.LayoutParams type argument.
        /// </summary>
        public static void SetRelativeAlignWithParent(this View view, bool align)
        {
            ((RelativeLayout.LayoutParams)view.LayoutParameters).AlignWithParent = align;
        }

        public static void AddRelativeRule(this View view, LayoutRules rules)
        {
            ((RelativeLayout.LayoutParams)view.LayoutParameters).AddRule(rules);
        }

        public static void AddRelativeRule(this View view, params LayoutRules[] rules)
        {
            // Applies each rule in order through the single-rule overload; an empty array leaves
            // the params unchanged.
            rules.ToList().ForEach(x => { AddRelativeRule(view, x); });
        }

        /// <summary>
        /// subject is the id of the view the rule refers to, e.g. a below rule given another view's
        /// Id.
        /// </summary>
        public static void AddRelativeRule(this View view, LayoutRules rules, int subject)
        {
            ((RelativeLayout.LayoutParams)view.LayoutParameters).AddRule(rules, subject);
        }

        public static void RemoveRelativeRule(this View view, LayoutRules rules)
        {
            ((RelativeLayout.LayoutParams)view.LayoutParameters).RemoveRule(rules);
        }

        /// <summary>
        /// Needs GridLayout params, such as those from SetGridLayoutParams.
        /// </summary>
        public static void SetGridColumnSpec(this View view, GridLayout.Spec spec)
        {
            ((GridLayout.LayoutParams)view.LayoutParameters).ColumnSpec = spec;
        }

        public static void SetGridRowSpec(this View view, GridLayout.Spec spec)
        {
            ((GridLayout.LayoutParams)view.LayoutParameters).RowSpec = spec;
        }

        /// <summary>
        /// Compares TLayoutParameter with each supported class exactly, so a subclass does not
        /// match its base. Each matching branch assigns the new params to the view before returning
        /// them; any other type returns null and leaves the view's params as they were. The casts
        /// through object are needed because a concrete class cannot be converted to a type
        /// parameter directly.
        /// </summary>
        private static TLayoutParameter CreateLayoutParams<TLayoutParameter>(View view, int width, int height)
             where TLayoutParameter : ViewGroup.LayoutParams
        {
            if (typeof(TLayoutParameter) == typeof(ConstraintLayoutWidget.LayoutParams))
            {
                var layout = new ConstraintLayoutWidget.LayoutParams(width, height);
                view.LayoutParameters = layout;
                return (TLayoutParameter)(object)layout;
            }
            if (typeof(TLayoutParameter) == typeof(LinearLayout.LayoutParams))
            {
                var layout = new LinearLayout.LayoutParams(width, height);
                view.LayoutParameters = layout;
                return (TLayoutParameter)(object)layout;
            }
            if (typeof(TLayoutParameter) == typeof(FrameLayout.LayoutParams))
            {
                var layout = new FrameLayout.LayoutParams(width, height);
                view.LayoutParameters = layout;
                return (TLayoutParameter)(object)layout;
            }
            if (typeof(TLayoutParameter) == typeof(RelativeLayout.LayoutParams))
            {
                var layout = new RelativeLayout.LayoutParams(width, height);
                view.LayoutParameters = layout;
                return (TLayoutParameter)(object)layout;
            }
            if (typeof(TLayoutParameter) == typeof(GridLayout.LayoutParams))
            {
                var layout = new GridLayout.LayoutParams();
                view.LayoutParameters = layout;
                return (TLayoutParameter)(object)layout;
            }
            // Plain ViewGroup.LayoutParams have no margin fields, so the margin setters throw on a
            // view given these.
            if (typeof(TLayoutParameter) == typeof(ViewGroup.LayoutParams))
            {
                return (TLayoutParameter)(object)(view.LayoutParameters = new ViewGroup.LayoutParams(width, height));
            }
            if (typeof(TLayoutParameter) == typeof(ViewGroup.MarginLayoutParams))
            {
                var layout = new ViewGroup.MarginLayoutParams(width, height);

                view.LayoutParameters = layout;
                return (TLayoutParameter)(object)layout;
            }
            return default(TLayoutParameter);
        }
    }
}
