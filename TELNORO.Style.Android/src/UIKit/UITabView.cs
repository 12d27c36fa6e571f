/*
 * Renders one tab of a horizontal tab strip as a recycler view holder: a centred single-line label
 * whose text and background colours follow its selected and enabled states. InitLayout builds the
 * label and its ripple background. NotStarted, InComplete and Completed later swap in
 * status-specific colour sets, each replacing the background drawable and then re-rounding it
 * through RenderCorners. Clicks are reported through ItemClickHandler with the holder's adapter
 * position.
 */
using System;
using AndroidX.ConstraintLayout.Widget;
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace TELNORO.Style.Android.UIKit
{
    public class UITabView : UIBaseRecyclerViewHolder
    {
        /// <summary>
        /// Computed once through ToDp and shared by every tab; Padding sets the label padding and
        /// CornerRadius rounds the end tabs.
        /// </summary>
        public static readonly int Padding = AndroidUtilities.ToDp(5);
        public static readonly int CornerRadius = AndroidUtilities.ToDp(6);
        public static readonly int Stroke = AndroidUtilities.ToDp(2);

        private UITextLabel _TitleLabel;
        private GradientDrawable _TabBarDrawable;

        public string TitleLabel
        {
            get => _TitleLabel.Text;
            set => _TitleLabel.Text = value;

        }
        public bool Selected
        {
            get => _TitleLabel.Selected;
            set => _TitleLabel.Selected = value;
        }

        public Action<int, string> ItemClickHandler { get; set; }

        public UITabView(Context context) : base(context)
        { }

        /// <summary>
        /// The parameter is overwritten with ItemView, so the cast throws if the base holder's item
        /// view is not a ConstraintLayout.
        /// </summary>
        protected override void InitLayout(Context context, ConstraintLayout view)
        {
            view = (ConstraintLayout)ItemView;

            _TitleLabel = new UITextLabel(context);

            view.SetMatchParent();
            _TitleLabel.SetMatchParent();
            _TitleLabel.SetPadding(Padding);
            // Entries are matched in order: a selected, enabled tab takes the theme title colour,
            // any other enabled tab black, and a disabled tab the disabled colour.
            _TitleLabel.SetTextColor(new UIColorState(UITheme.Color.Button.Title, UIControlState.Selected | UIControlState.Enabled)
                .SetColor(Color.Black, UIControlState.Enabled)
                .SetColor(UITheme.Color.Button.TitleDisabled, UIControlState.Disabled)
            );
            _TitleLabel.SetSingleLine(true);
            _TitleLabel.Ellipsize = TextUtils.TruncateAt.End;
            // The out argument keeps the drawable inside the ripple, so IsFirstItem and IsLastItem
            // can later change its corners.
            _TitleLabel.Background = UIThemeDrawable.SolidRectangleRippleDrawable(new UIColorState(UITheme.Color.Button.Background, UIControlState.Selected | UIControlState.Enabled)
                .SetColor(Color.Rgb(246 ,246 ,246), UIControlState.Enabled)
                .SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.Disabled)
            ,UITheme.Color.Button.Ripple.ToColorStateList(),out _TabBarDrawable);
            _TitleLabel.Gravity = GravityFlags.Center;
            _TitleLabel.TextSize = 12;
            view.AddView(_TitleLabel);
        }

        /// <summary>
        /// Radii come in x,y pairs clockwise from top-left, so true rounds the two left corners and
        /// false squares all four; each call overwrites every corner, including any IsLastItem set.
        /// </summary>
        public void IsFirstItem(bool value)
        {
            int corner = value ? CornerRadius : 0;
            _TabBarDrawable.SetCornerRadii(new float[] { corner, corner, 0, 0, 0, 0, corner, corner });
        }

        /// <summary>
        /// True rounds the top-right and bottom-right pairs and squares the left ones.
        /// </summary>
        public void IsLastItem(bool value)
        {
            int corner = value ? CornerRadius : 0;
            _TabBarDrawable.SetCornerRadii(new float[] { 0, 0, corner, corner, corner, corner, 0, 0 });
        }

        /// <summary>
        /// Position 0 is checked first, so with the default lastitem of 0 the last-item branch
        /// never runs. With lastitem 4 in a five-tab strip, tab 0 gets rounded left corners, tab 4
        /// rounded right ones, and tabs 1 to 3 keep the fresh drawable's corners.
        /// </summary>
        private void RenderCorners( int lastitem = 0)
        {

            if (AdapterPosition == 0)
            {
                IsFirstItem(true);
                return;
            }
            else if (AdapterPosition == lastitem)
            {
                IsLastItem(true);
            }
        }

        /// <summary>
        /// Restores the initial colours; the new background must exist before RenderCorners runs,
        /// because corners set on the previous drawable are discarded with it.
        /// </summary>
        public void NotStarted( int lastitem = 0)
        {
            _TitleLabel.SetTextColor(new UIColorState(UITheme.Color.Button.Title, UIControlState.Selected | UIControlState.Enabled)
                .SetColor(Color.Black, UIControlState.Enabled)
                .SetColor(UITheme.Color.Button.TitleDisabled, UIControlState.Disabled));
            _TitleLabel.Background = UIThemeDrawable.SolidRectangleRippleDrawable(new UIColorState(UITheme.Color.Button.Background, UIControlState.Selected | UIControlState.Enabled)
                .SetColor(Color.Rgb(246, 246, 246), UIControlState.Enabled)
                .SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.Disabled)
            , UITheme.Color.Button.Ripple.ToColorStateList(), out _TabBarDrawable);

            RenderCorners(lastitem);
        }
        public void InComplete( int lastitem = 0)
        {
            // The UIControlState.Unselected entry is listed before the disabled entry, so a
            // disabled, unselected tab takes the in-progress colour rather than the disabled one.
            _TitleLabel.SetTextColor(new UIColorState(UITheme.Color.Tabs.TextSelectedInProgress, UIControlState.Selected | UIControlState.Enabled)
                .SetColor(UITheme.Color.Tabs.TextInProgress, UIControlState.Unselected)
                .SetColor(UITheme.Color.Button.TitleDisabled, UIControlState.Disabled));
            _TitleLabel.Background = UIThemeDrawable.SolidRectangleRippleDrawable(new UIColorState(UITheme.Color.Button.Background, UIControlState.Selected | UIControlState.Enabled)
                .SetColor(UITheme.Color.Tabs.BackgroundInProgress, UIControlState.Enabled)
                .SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.Disabled)
            , UITheme.Color.Button.Ripple.ToColorStateList(), out _TabBarDrawable);

            RenderCorners(lastitem);
        }
        /// <summary>
        /// Same sequence as InComplete with the completed colours, so a disabled, unselected tab
        /// also matches the unselected entry first.
        /// </summary>
        public void Completed( int lastitem = 0)
        {
            _TitleLabel.SetTextColor(new UIColorState(UITheme.Color.Tabs.TextSelectedCompleted, UIControlState.Selected | UIControlState.Enabled)
                .SetColor(UITheme.Color.Tabs.TextCompleted, UIControlState.Unselected)
                .SetColor(UITheme.Color.Button.TitleDisabled, UIControlState.Disabled));
            _TitleLabel.Background = UIThemeDrawable.SolidRectangleRippleDrawable(new UIColorState(UITheme.Color.Button.Background, UIControlState.Selected | UIControlState.Enabled)
                .SetColor(UITheme.Color.Tabs.BackgroundCompleted, UIControlState.Enabled)
                .SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.Disabled)
            , UITheme.Color.Button.Ripple.ToColorStateList(), out _TabBarDrawable);

            RenderCorners(lastitem);
        }

        /// <summary>
        /// Needs InitLayout to have created _TitleLabel. AdapterPosition is -1, RecyclerView's
        /// no-position value, while the holder is unbound or its position is pending, and such
        /// clicks are dropped.
        /// </summary>
        protected override void InitEvent()
        {
            _TitleLabel.Click += (s, e) =>
            {
                if (AdapterPosition != -1)
                {
                    // The string argument is always empty here; with no handler set, clicks do
                    // nothing.
                    ItemClickHandler?.Invoke(AdapterPosition, string.Empty);
                }
            };
        }

    }
}
