/*
 * A tab bar activity whose bar is a card holding a RecyclerView with one cell per child activity.
 * ViewLoaded builds the list and wires the adapter. Binding takes each tab's icon and title from
 * the child activity, or from the first activity inside a child navigation activity. Tapping a
 * cell calls SetSelectedIndex, and OnActivityChanged switches the icon font of the old and new
 * cells between light and solid.
 */
using Android.App;
using Android.Content;
using Android.Framework.Core.Application;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using AndroidX.RecyclerView.Widget;
using Android.Framework.Core.Extension;
using Android.Content.PM;
using Android.Views;
using System.Linq;
using static AndroidX.RecyclerView.Widget.RecyclerView;
using Android.Widget;
using AndroidX.CardView.Widget;

namespace TELNORO.Style.Android.UIKit
{
    [Activity(Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden, ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale)]
    public class UIThemeTabBarActivity : UITabBarActivity
    {
        /// <summary>
        /// One tab cell: an icon label and a title label in a centred horizontal row.
        /// </summary>
        public class UITabBarViewHolder : UIBaseRecyclerViewHolder
        {
            public virtual string IconText
            {
                get => _IconLabel.Text;
                set => _IconLabel.Text = value;
            }

            public virtual string TitleText
            {
                get => _TitleLabel.Text;
                set => _TitleLabel.Text = value;
            }

            /// <summary>
            /// Write-only: true switches the icon to the solid font and false back to the light
            /// one; the icon text itself is unchanged.
            /// </summary>
            public virtual bool ItemSelected
            {
                set
                {
                    if (value == true)
                    {
                        _IconLabel.FontAwesomeFreeSolid();
                    }
                    else
                    {
                        _IconLabel.FontAwesomeProLight();
                    }
                }
            }

            public override bool Enabled
            {
                get => base.Enabled;
                // The chained assignment gives the cell and both labels the same enabled state.
                set => base.Enabled = _IconLabel.Enabled = _TitleLabel.Enabled = value;
            }

            /// <summary>
            /// Receives the adapter position of the tapped cell; it is replaced on every bind.
            /// </summary>
            public virtual System.Action<int> ItemClickHandler { get; set; }

            private UITextLabel _IconLabel;

            private UITextLabel _TitleLabel;

            public UITabBarViewHolder(Context context) : base(new LinearLayout(context))
            {
                InitLayout(context);
                InitEvent();
            }

            protected override void InitLayout(Context context)
            {
                var itemView = (LinearLayout)base.ItemView;
                _IconLabel = new UITextLabel(context);
                _TitleLabel = new UITextLabel(context);

                itemView.SetMatchParent();
                itemView.SetOrientationHorizontal();
                itemView.SetGravity(GravityFlags.Center);
                itemView.Background = UIThemeDrawable.TransparentRectangleRippleDrawable();

                _IconLabel.SetWrapContent();
                _IconLabel.FontAwesomeProLight(22);
                _IconLabel.SetTextColor(UITheme.Color.Theme);
                _IconLabel.SetDpMarginRight(5);

                _TitleLabel.FontDefault(14);
                _TitleLabel.SetWrapContent();
                _TitleLabel.SetTextColor(Color.Black);
                _TitleLabel.Gravity = GravityFlags.CenterHorizontal;

                itemView.AddView(_IconLabel, _TitleLabel);
            }

            protected override void InitEvent()
            {
                base.ItemView.Click += delegate
                {
                    // AdapterPosition is -1 when the holder has no current adapter position, for
                    // example while it is being removed, so those taps are ignored.
                    if (this.AdapterPosition != -1)
                    {
                        this.ItemClickHandler?.Invoke(this.AdapterPosition);
                    }
                };
            }
        }

        private RecyclerView _TabBarRV;

        private UIRecyclerViewAdapter _TabBarAdapter;

        /// <summary>
        /// A card with a light grey background, no compat padding and clipping of padding and
        /// children turned off; Elevation and CardElevation get the same 5dp value.
        /// </summary>
        public override View OnCreateTabBarView()
        {
            var view = new CardView(base.Activity);
            view.SetBackgroundColor(Color.Rgb(246, 247, 250));
            view.SetDpWidthMatchParent(72);
            view.SetClipToPadding(false);
            view.SetClipChildren(false);
            view.UseCompatPadding = false;
            view.Elevation = view.CardElevation = 5.ToDp();
            return view;
        }

        public override void OnActivityChanged(UIActivity from, UIActivity to)
        {
            // Holders for tabs that are not currently laid out come back null and are skipped;
            // they get the right state when bound, because binding compares the position against
            // SelectedIndex.
            if (_TabBarRV?.FindViewHolderForAdapterPosition(GetActivityIndex(from)) is UITabBarViewHolder fromHolder)
            {
                fromHolder.ItemSelected = false;
            }
            if (_TabBarRV?.FindViewHolderForAdapterPosition(GetActivityIndex(to)) is UITabBarViewHolder toHolder)
            {
                toHolder.ItemSelected = true;
            }
        }

        public override void ViewLoaded()
        {
            InitLayout();
            InitEvent();
        }

        protected virtual void InitLayout()
        {
            _TabBarRV = new RecyclerView(base.Activity);
            _TabBarAdapter = new UIRecyclerViewAdapter();

            _TabBarRV.SetMatchParent();
            _TabBarRV.SetAdapter(_TabBarAdapter);
            // The span count equals the number of child activities, so each tab gets an equal
            // share of one row; with four activities each cell is a quarter of the width. The
            // count is read once here.
            _TabBarRV.SetLayoutManager(new GridLayoutManager(base.Activity, base.Activities.Length));
            _TabBarRV.SetItemAnimator(new DefaultItemAnimator());

            // Turns off focus for the list and disables motion event splitting, so touches are not
            // dispatched to two cells at once.
            _TabBarRV.FocusableInTouchMode = _TabBarRV.Focusable = _TabBarRV.MotionEventSplittingEnabled = false;
            // Tells RecyclerView that changes to its content do not alter its own size.
            _TabBarRV.HasFixedSize = true;

            (base.TabBarView as ViewGroup).AddView(_TabBarRV);
        }

        protected virtual void InitEvent()
        {
            // The item count is read from Activities on each call rather than cached.
            _TabBarAdapter.ItemCountDelegate = delegate
            {
                return base.Activities.Length;
            };

            _TabBarAdapter.OnCreateViewHolderDelegate = delegate (ViewGroup v, int t)
            {
                // Every view type gets the same cell class; the type argument is ignored.
                return new UITabBarViewHolder(base.Activity);
            };

            _TabBarAdapter.OnViewHolderBinding += TabBarAdapter_OnViewHolderBinding;
        }

        private void TabBarAdapter_OnViewHolderBinding(ViewHolder view, int position)
        {
            var holder = (UITabBarViewHolder)view;
            // Uses the child activity if it is an IUITabControl, otherwise the first activity of a
            // child UINavigationActivity if that one is. When neither applies, the icon and title
            // are set to null.
            var activity = (Activities[position] as IUITabControl)
                ?? ((Activities[position] as UINavigationActivity)?.Activities?.FirstOrDefault()) as IUITabControl;
            // The handler forwards the position current at click time, not the position at bind
            // time, so it stays correct after items move.
            holder.ItemClickHandler = new System.Action<int>(p => { this.SetSelectedIndex(p); });
            holder.IconText = activity?.TabBarIcon;
            holder.TitleText = activity?.TabBarTitle;
            holder.ItemSelected = this.SelectedIndex == position;
        }

        /// <summary>
        /// Hides the base factory with new, so this type is the one instantiated around the given
        /// controllers.
        /// </summary>
        new public static AppController Instantiate(params AppController[] controllers)
        {
            return UITabBarActivity.InstantiateControllers<UIThemeTabBarActivity>(controllers);
        }
    }
}
