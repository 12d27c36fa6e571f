/*
 * Shows a list screen titled "More Options" whose rows come from Controller.MenuList, built as a
 * RecyclerView added to ContentView. The adapter holds no data of its own: it asks the controller
 * for the count and the item at each position through delegates, so NotifyDataSetChanged simply
 * makes it re-read the list. InitLayout must run before InitEvent and NotifyDataSetChanged,
 * because both use the adapter that InitLayout creates.
 */
using InspectionAndroid.CustomLayout;
using InspectionAndroid.CustomLayout.CustomRecyclerViewHolder;
using TELNORO.Style.Android.UIKit;
using InspectionAndroid.Controllers;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Views;

namespace InspectionAndroid.Activities
{
    [Android.App.ActivityAttribute(ConfigurationChanges = Android.Content.PM.ConfigChanges.Mcc | Android.Content.PM.ConfigChanges.Mnc | Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.Touchscreen |
        Android.Content.PM.ConfigChanges.SmallestScreenSize | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenLayout | Android.Content.PM.ConfigChanges.ScreenSize |
        Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Navigation | Android.Content.PM.ConfigChanges.UiMode |
        Android.Content.PM.ConfigChanges.Density | Android.Content.PM.ConfigChanges.LayoutDirection | Android.Content.PM.ConfigChanges.ColorMode | Android.Content.PM.ConfigChanges.FontScale,
        Theme = "@style/AppTheme",
        WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden)]
    public class MenuActivity : UIBaseNavigationActivity<MenuController>
    {
        #region UI Property

        #endregion

        #region UI Component
        private AndroidX.RecyclerView.Widget.RecyclerView _MenuRV;
        private UIRecyclerViewAdapter _MenuAdapter;
        #endregion

        #region Public Function
        /// <summary>
        /// Makes the adapter re-query ItemCountDelegate and rebind the visible rows; _MenuAdapter
        /// is null until InitMenuRecyclerView has run.
        /// </summary>
        public override void NotifyDataSetChanged()
        {
            _MenuAdapter.NotifyDataSetChanged();
        }
        #endregion

        #region Component Function
        protected override void InitNavigation()
        {
            TitleText = "More Options";
        }

        void InitMenuRecyclerView()
        {
            _MenuAdapter = new UIRecyclerViewAdapter();
            // The list view is built in code rather than inflated from a layout, and it fills
            // ContentView.
            _MenuRV = new AndroidX.RecyclerView.Widget.RecyclerView(Activity);
            _MenuRV.SetMatchParent();
            _MenuRV.SetLayoutManager(new AndroidX.RecyclerView.Widget.LinearLayoutManager(Activity));
            _MenuRV.SetItemAnimator(new AndroidX.RecyclerView.Widget.DefaultItemAnimator());
            _MenuRV.SetAdapter(_MenuAdapter);
            // This chained assignment sets all three flags to false; with splitting off, one touch
            // sequence is not divided across several rows.
            _MenuRV.FocusableInTouchMode = _MenuRV.Focusable = _MenuRV.MotionEventSplittingEnabled = false;
            // Lets the RecyclerView skip measuring itself again when items change, since its size
            // comes from its parent and not from its content.
            _MenuRV.HasFixedSize = true;
            ContentView.AddView(_MenuRV);
        }
        #endregion

        #region UI Life & Cycle Function
        protected override void InitLayout()
        {
            InitMenuRecyclerView();
        }

        protected override void InitEvent()
        {
            // The count is read on every query, so changes to MenuList show up after
            // NotifyDataSetChanged.
            _MenuAdapter.ItemCountDelegate = () => Controller.MenuList.Count;
            // Every row uses the same holder type, so both delegate arguments are ignored.
            _MenuAdapter.OnCreateViewHolderDelegate = (v, p) => new UIMenuViewHolder(Activity);
            _MenuAdapter.OnViewHolderBinding += ItemAdapter_OnViewHolderBinding;
        }

        void ItemAdapter_OnViewHolderBinding(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder view, int position)
        {
            UIMenuViewHolder _ViewHolder = (UIMenuViewHolder)view;
            // Indexes MenuList directly, so the count the adapter reports must match the list, or
            // this throws.
            MenuController.Instance _Instance = Controller.MenuList[position];

            // Set on every bind because recycled holders get reused for other positions.
            _ViewHolder.ItemClickHandler = Controller.ItemClicked;
            _ViewHolder.TitleText = _Instance.Title;
        }
        #endregion

        #region Log & Event Function

        #endregion
    }
}
