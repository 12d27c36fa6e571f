/*
 * Renders one entry of a tracking tab bar as a recycler view holder: a check-icon label and a
 * title label inside a ConstraintLayout with a line-style ripple background. Three properties
 * toggle the selected state of the title, the icon and the container separately, and each colour
 * set switches on that state. Taps anywhere on the container report the adapter position through
 * ItemClickHandler.
 */
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using System;

namespace TELNORO.Style.Android.UIKit
{
    public class UITrackingTabBarViewHolder : UIBaseRecyclerViewHolder
    {
        private UITextLabel _TitleLabel;
        private UITextLabel _CheckLabel;
        private ConstraintLayout _MainView;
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
        /// <summary>
        /// Affects only the icon; when selected and enabled it takes the button background colour
        /// instead of black.
        /// </summary>
        public bool CheckSelect
        {
            get => _CheckLabel.Selected;
            set => _CheckLabel.Selected = value;
        }

        /// <summary>
        /// Selecting the container moves its background drawable to the selected colour entry.
        /// </summary>
        public bool LineSelected
        {
            get => _MainView.Selected;
            set => _MainView.Selected = value;
        }

        public Action<int> ItemClickHandler { get; set; }

        public UITrackingTabBarViewHolder(Context context) : base(context)
        { }

        protected override void InitLayout(Context context, ConstraintLayout view)
        {
            // The view passed in is used directly, unlike UITabView, which re-reads ItemView.
            _MainView = view;
            _CheckLabel = new UITextLabel(context);
            _TitleLabel = new UITextLabel(context);

           
            _MainView.SetWidthMatchParentHeightWrapContent();

            _CheckLabel.SetWidthMatchParentHeightWrapContent();
            UIThemeFont.FontAwesomeProSolid(_CheckLabel);
            // A single character rendered with the icon font applied above.
            _CheckLabel.Text = "\uF058";
            _CheckLabel.SetPadding(4.ToDp());
            _CheckLabel.SetTextColor(new UIColorState(UITheme.Color.Button.Background, UIControlState.Selected | UIControlState.Enabled)
                .SetColor(Color.Black, UIControlState.Enabled)
                .SetColor(UITheme.Color.Button.TitleDisabled, UIControlState.Disabled));

            _TitleLabel.SetWidthMatchParentHeightWrapContent();
            // Selected, enabled text uses the same colour as the selected icon, so both highlight
            // together when both are selected.
            _TitleLabel.SetTextColor(new UIColorState(UITheme.Color.Button.Background, UIControlState.Selected | UIControlState.Enabled)
                                             .SetColor(Color.Black, UIControlState.Enabled)
                                              .SetColor(UITheme.Color.Button.TitleDisabled, UIControlState.Disabled));

            // The resulting drawable is written to _TabBarDrawable.
            _MainView.Background = UIThemeDrawable.SolidLineRippleDrawable(new UIColorState(UITheme.Color.Button.Background, UIControlState.Selected | UIControlState.Enabled)
                                                                                          .SetColor(Color.Rgb(246, 246, 246), UIControlState.Enabled)
                                                                                          .SetColor(UITheme.Color.Button.TitleDisabled, UIControlState.Disabled)
                                               , UITheme.Color.Button.Ripple.ToColorStateList(), 2, out _TabBarDrawable);


            _TitleLabel.SetSingleLine(true);
            _TitleLabel.Ellipsize = TextUtils.TruncateAt.End;
            _TitleLabel.Gravity = GravityFlags.Center;
            _TitleLabel.TextSize = 15;

            // -1 is Android's MatchParent layout value. Set after the wrap-content call above, it
            // is the height applied last.
            _MainView.SetLayoutHeight(-1);
            _MainView.AddView(_CheckLabel, _TitleLabel);
        }

        /// <summary>
        /// The listener sits on the whole container rather than the title and passes only the
        /// position; clicks while the position is -1 are ignored.
        /// </summary>
        protected override void InitEvent()
        {
            _MainView.Click += (s, e) =>
            {
                if (AdapterPosition != -1)
                {
                    ItemClickHandler?.Invoke(AdapterPosition);
                }
            };
        }

    }
}
