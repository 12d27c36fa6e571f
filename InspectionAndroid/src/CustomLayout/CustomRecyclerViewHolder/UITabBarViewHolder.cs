/*
 * Renders one tab of a horizontal tab bar as a RecyclerView cell, using a single text button that
 * fills the cell. The button's text and selected state back TitleText and ItemSelected, and a tap
 * forwards the holder's adapter position to ItemClickHandler. IsFirstItem and IsLastItem round the
 * outer corners of the tab background so that adjacent tabs look like one segmented control.
 */
using System;
using Android.Content;
using Android.Framework.Core;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;

namespace InspectionAndroid.CustomLayout.CustomRecyclerViewHolder
{
    public class UITabBarViewHolder : TELNORO.Style.Android.UIKit.UIBaseRecyclerViewHolder
    {
        /// <summary>
        /// Inner spacing around the title, converted from 5 dp to pixels once when the class loads.
        /// </summary>
        public static readonly int Padding = 5.ToDp();
        /// <summary>
        /// Radius applied to the rounded outer corners of the first and last tabs.
        /// </summary>
        public static readonly int CornerRadius = 6.ToDp();

        private UITextButton _TitleBtn;
        /// <summary>
        /// Background shape handed back by the ripple-drawable factory; kept so the corner radii
        /// can be changed after layout.
        /// </summary>
        private GradientDrawable _TabBarDrawable;

        public virtual string TitleText
        {
            get => _TitleBtn.Text;
            set => _TitleBtn.Text = value;
        }

        public virtual bool ItemSelected
        {
            get => _TitleBtn.Selected;
            set => _TitleBtn.Selected = value;
        }

        public virtual Action<int> ItemClickHandler { get; set; }

        public UITabBarViewHolder(Context context)
            : base(context) {}

        protected override void InitLayout(Context context, ConstraintLayout view)
        {
            _TitleBtn = new UITextButton(context);

            view.SetMatchParent();

            _TitleBtn.SetMatchParent();
            _TitleBtn.SetPadding(Padding);

            _TitleBtn.FontDefault(15);
            _TitleBtn.SetSingleLine();
            // Selected tabs use the theme title color, unselected enabled tabs use black, and
            // disabled tabs use the disabled title color.
            _TitleBtn.SetTextColor(new UIColorState(UITheme.Color.Button.Title, UIControlState.Selected, UIControlState.Enabled)
                .SetColor(Color.Black, UIControlState.Enabled)
                .SetColor(UITheme.Color.Button.TitleDisabled, UIControlState.Disabled));
            // Unselected tabs get a light gray fill so the theme background color marks only the
            // selected tab.
            _TitleBtn.Background = UIThemeDrawable.SolidRectangleRippleDrawable(new UIColorState(UITheme.Color.Button.Background, UIControlState.Selected, UIControlState.Enabled)
                    .SetColor(Color.Rgb(246, 246, 246), UIControlState.Enabled)
                    .SetColor(UITheme.Color.Button.BackgroundDisabled, UIControlState.Disabled),
                UITheme.Color.Button.Ripple.ToColorStateList(),
                out _TabBarDrawable);
            _TitleBtn.Gravity = GravityFlags.Center;
            _TitleBtn.Ellipsize = TextUtils.TruncateAt.End;

            view.AddView(_TitleBtn);
        }

        protected override void InitEvent()
        {
            _TitleBtn.Click += delegate
            {
                // A holder that has been removed or is still being laid out reports NoPosition,
                // and that position is not passed to the handler.
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    ItemClickHandler?.Invoke(AdapterPosition);
                }
            };
        }

        /// <summary>
        /// The radii array holds x and y pairs for top-left, top-right, bottom-right and
        /// bottom-left, so true rounds only the left side, giving [6dp,6dp,0,0,0,0,6dp,6dp]. It
        /// also zeroes the right side, so call it before IsLastItem.
        /// </summary>
        public virtual void IsFirstItem(bool value)
        {
            var cornerRadius = value ? CornerRadius : 0;
            _TabBarDrawable.SetCornerRadii(new float[] { cornerRadius, cornerRadius, 0, 0, 0, 0, cornerRadius, cornerRadius });
        }

        /// <summary>
        /// Keeps the left radii that IsFirstItem set and replaces only the right pair. For a single
        /// tab, IsFirstItem(true) followed by IsLastItem(true) rounds all four corners.
        /// </summary>
        public virtual void IsLastItem(bool value)
        {
            var cornerRadius = value ? CornerRadius : 0;
            var cornerRadii = _TabBarDrawable.GetCornerRadii();
            _TabBarDrawable.SetCornerRadii(new float[] { cornerRadii[0], cornerRadii[1], cornerRadius, cornerRadius, cornerRadius, cornerRadius, cornerRadii[6], cornerRadii[7] });
        }
    }
}
