/*
 * Drives an inspection report screen with three tabs: an overview list with a pie chart, a
 * checklist browser and a label browser. The tab index doubles as the module number passed to
 * every controller call, so 0, 1 and 2 select the overview, checklist and label data in the
 * controller's lists. The Init methods build one content container per tab, and only the selected
 * container is attached to the content view at a time. Adapters read rows straight from controller
 * state through delegates. The controller calls NotifyDataSetChanged with a module number after
 * changing that module's data, and the views then refresh.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Inspection;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using Com.Syncfusion.Charts;
using System;
using System.Linq;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using TELNORO.Common.Utilities.Models;
using TELNORO.Mobile.Inspection.Models;
using InspectionAndroid.CustomLayout.CustomRecyclerViewHolder;

namespace InspectionAndroid.Activities
{
    [Activity(Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden,
        ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen |
                               ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation |
                               ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode |
                               ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density |
                               ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale)]
    public class ReportChecklistActivity : UIBaseSearchBarNavigationActivity<Controllers.ReportChecklistController>, Interfaces.IReportChecklistOverviewActivity
    {
        /// <summary>
        /// Used as the horizontal dp padding on both sides of the top container.
        /// </summary>
        public const int ItemSpacingY = 25;

        /// <summary>
        /// View type for section headers. It has no case of its own in
        /// ChecklistAdapter_OnViewHolderCreate and falls to the default branch, which builds a
        /// navigation holder.
        /// </summary>
        public const int NavigationViewType = 0;
        /// <summary>
        /// View type for level-1 rows, which are drawn from the controller's ParentList.
        /// </summary>
        public const int ParentViewType = 1;
        /// <summary>
        /// The four child types below cover level-2 rows: a normal item or a loose item, each
        /// either collapsed or expanded.
        /// </summary>
        public const int ChildViewType = 2;
        public const int ChildLooseItemViewType = 3;
        public const int ChildExpandViewType = 4;
        public const int ChildExpandLooseItemViewType = 5;

        /// <summary>
        /// The order of these names fixes the module numbers: index 0 is the overview, 1 is by
        /// checklist and 2 is by label.
        /// </summary>
        public static readonly String[] TabBarName = { "Overview", "By Checklist", "By Label" };
        /// <summary>
        /// Holds the last seen navigation list length per module, so the breadcrumb bar is only
        /// refreshed when that length changes. Index 0 is never written.
        /// </summary>
        private readonly int[] _NavigationCount = new int[3];
        #region VIEW_COMPONENT

        private UITextButton _AddNavBtn, _CameraNavBtn;

        private LinearLayout[] _ContentTabContainer;

        private ConstraintLayout _TopContainer;
        private LinearLayout _ExpandInputContainer;
        private Switch _ExpandSwitch;
        private UITextLabel _ExpandLabel;
        private UITextButton _ExportBtn;

        private UINavigationRecyclerView _CKLNavRV, _HTagNavRV;

        private RecyclerView _TabBarRV, _OverviewRV, _CKLRV, _HTagRV;

        #endregion

        #region ADAPTER

        private UIRecyclerViewAdapter _TabBarAdapter, _OverviewAdapter;

        private UISectionRecyclerViewAdapter _CKLAdapter, _HTagAdapter;

        #endregion

        #region CHART

        private SfChart _OverviewChart;

        private PieSeries _OverviewPieSeries;

        #endregion

        /// <summary>
        /// Reflects the switch labelled "Display Answers" in the top bar.
        /// </summary>
        public bool IsExpandAll
        {
            get => _ExpandSwitch.Checked;
        }

        /// <summary>
        /// Starts at 0, so the overview tab is the one selected first.
        /// </summary>
        private int _CurrentTabBarPosition;

        /// <summary>
        /// On the overview tab this returns true without asking the controller. On tabs 1 and 2 it
        /// returns the negation of what the controller's PreviousLevel gives for that module.
        /// </summary>
        public override bool ViewBackPressed()
        {
            if (_CurrentTabBarPosition == 1)
                return !Controller.PreviousLevel(1);
            return _CurrentTabBarPosition != 2 || !Controller.PreviousLevel(2);
        }

        /// <summary>
        /// The identifier is a module number. 0 rebuilds the overview list and chart. Any other
        /// value refreshes the checklist adapter when it is 1, and the label adapter otherwise.
        /// </summary>
        public override void NotifyDataSetChanged(Object identifier)
        {
            switch ((int)identifier)
            {
                case 0:
                    // Rather than updating the existing pie series, it replaces it. The field is
                    // reassigned so that OverviewChart_SelectionChanged resets the selection on
                    // the series that is currently shown.
                    _OverviewAdapter.NotifyDataSetChanged();
                    _OverviewChart.Series.Clear();
                    // Slice colours and data points both come from ChartList, so slice i takes the
                    // colour of entry i. The binding paths name the properties of each Source
                    // object that supply the value and the label.
                    _OverviewPieSeries = new PieSeries
                    {
                        DataPointSelectionEnabled = true,
                        EnableAnimation = true,
                        SmartLabelsEnabled = true,
                        DataMarker =
                        {
                            ShowLabel = true,
                            LabelContent = LabelContent.Percentage
                        },
                        DataMarkerPosition = CircularSeriesDataMarkerPosition.OutsideExtended,
                        ColorModel = new ChartColorModel(ChartColorPalette.Custom)
                        {
                            CustomColors = Controller.ChartList.ToList(x => x.Instance.Color)
                        },
                        YBindingPath =  "ITEM_COUNT",
                        XBindingPath = "DESCRIPTION",
                        ItemsSource =  Controller.ChartList.Select(x => x.Source)
                    };
                    _OverviewChart.Series.Add(_OverviewPieSeries);
                    break;
                default:
                    // Picks the adapter and breadcrumb bar of the notified module.
                    UISectionRecyclerViewAdapter adapter = (int)identifier == 1 ? _CKLAdapter : _HTagAdapter;
                    UINavigationRecyclerView navigationRV = (int)identifier == 1 ? _CKLNavRV : _HTagNavRV;
                    adapter.NotifyDataSetChanged();
                    // The filter button only shows the filter state of the visible tab, so updates
                    // for a hidden tab leave it alone.
                    if ((int)identifier == _CurrentTabBarPosition)
                        SearchBar.FilterButton.Selected =  Controller.HasFilter((int)identifier);
                    // When the breadcrumb depth is unchanged, only the list is refreshed. For
                    // example, going from 2 entries to 3 refreshes the bar and scrolls it to
                    // position 2, the newest crumb.
                    if (_NavigationCount[(int)identifier] == Controller.NavigationList[(int)identifier].Count)
                        break;
                    _NavigationCount[(int)identifier] = Controller.NavigationList[(int)identifier].Count;
                    navigationRV.NotifyDataSetChanged();
                    navigationRV.ScrollToPosition(Controller.NavigationList[(int)identifier].Count - 1);
                    break;
            }
        }

        /// <summary>
        /// Lets the controller push search text into the bar, but only when that module's tab is
        /// the one showing.
        /// </summary>
        public void
            SetSearchText(
                int module, String text)
        {
            if (_CurrentTabBarPosition == module)
                SearchBar.SetText(text, false);
        }

        #region Method

        /// <summary>
        /// Sets the title from the vessel name and the subtitle from the report title. Adds two
        /// right-hand bar buttons and creates one full-size container per tab name, which the later
        /// Init methods fill.
        /// </summary>
        protected override void
            InitNavigation()
        {
            TitleText = AppSetting.VESSEL.VESSEL_NAME;
            SubtitleText = Controller.Report.TITLE;
            _CameraNavBtn = AddRightBarItem("\uF030");
            _AddNavBtn = AddRightBarItem("\uF067");
            _ContentTabContainer = TabBarName.Select(x => new LinearLayout(Activity)).ToArray();
            _ContentTabContainer.ForEach(x => x.SetMatchParent());
        }

        private void
            InitTopInputContainer()
        {
            // The top bar holds the tab strip, the Export button and the expand switch with its
            // label. It is positioned by InitConstraint.
            _TopContainer = new ConstraintLayout(Activity);
            _TabBarRV = new RecyclerView(Activity);
            _TabBarAdapter = new UIRecyclerViewAdapter();
            _ExportBtn = UIThemeButton.RectangleSmall(Activity, "Export", Color.White, Color.Rgb(6, 197, 127));
            _ExpandInputContainer = new LinearLayout(Activity);
            _ExpandLabel = new UITextLabel(Activity);
            _ExpandSwitch = new Switch(Activity);
            var sep = new UISeparator(Activity);

            _TopContainer.SetDpWidthMatchParent(110);
            _TopContainer.SetDpPadding(ItemSpacingY, 10, ItemSpacingY, 10);

            _TabBarRV.SetAdapter(_TabBarAdapter);
            // A grid with one column per tab name in vertical orientation places all three tabs in
            // a single row.
            _TabBarRV.SetLayoutManager(new GridLayoutManager(Activity, TabBarName.Length, GridLayoutManager.Vertical, false));
            _TabBarRV.SetItemAnimator(new DefaultItemAnimator());
            _TabBarRV.FocusableInTouchMode = _TabBarRV.Focusable = _TabBarRV.MotionEventSplittingEnabled = false;
            _TabBarRV.HasFixedSize = true;

            _ExportBtn.SetDpPadding(10, 5);
            _ExportBtn.TextSize = 15;

            _ExpandInputContainer.SetGravity(GravityFlags.CenterVertical);
            _ExpandLabel.SetWrapContent();
            _ExpandLabel.SetDpMarginRight(7);
            _ExpandLabel.FontDefault(14);
            // The label is black while enabled and uses the theme's disabled textbox colour while
            // disabled.
            _ExpandLabel.SetTextColor(new UIColorState(Color.Black, UIControlState.Enabled).SetColor(TELNORO.Style.Android.UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled));
            _ExpandInputContainer.AddView(_ExpandLabel, _ExpandSwitch);

            _TopContainer.AddView(_TabBarRV, _ExportBtn, _ExpandInputContainer);
            // The separator is added right after the top bar, before any tab container is
            // attached.
            ContentView.AddView(_TopContainer, sep);
        }

        private void
            InitOverviewContainer()
        {
            // The overview tab puts its list and the chart in one vertical container inside a
            // ScrollView, so the chart scrolls below the list rows.
            var scroll = new ScrollView(Activity);
            var container = new LinearLayout(Activity);
            _OverviewRV = new RecyclerView(Activity);
            _OverviewAdapter = new UIRecyclerViewAdapter();
            _OverviewChart = new SfChart(Activity);

            scroll.SetMatchParent();
            container.SetWidthMatchParentHeightWrapContent();
            container.SetOrientationVertical();

            _OverviewRV.SetWidthMatchParentHeightWrapContent();
            _OverviewRV.SetLayoutManager(new LinearLayoutManager(Activity));
            _OverviewRV.SetItemAnimator(new DefaultItemAnimator());
            _OverviewRV.SetAdapter(_OverviewAdapter);
            // Keeps up to 20 off-screen row views cached before they are recycled.
            _OverviewRV.SetItemViewCacheSize(20);
            _OverviewRV.FocusableInTouchMode = _OverviewRV.Focusable = _OverviewRV.MotionEventSplittingEnabled = false;
            _OverviewRV.HasFixedSize = true;

            _OverviewChart.SetDpWidthMatchParent(350);
            container.AddView(_OverviewRV, _OverviewChart);
            scroll.AddView(container);
            _ContentTabContainer[0].AddView(scroll);
        }

        private void
            InitChecklistContainer()
        {
            // The checklist tab stacks a breadcrumb bar, a separator and a sectioned list. The
            // label tab below is built the same way.
            var container = new LinearLayout(Activity);
            _CKLNavRV = new UINavigationRecyclerView(Activity);
            var separator = new UISeparator(Activity);
            _CKLRV = new RecyclerView(Activity);
            _CKLAdapter = new UISectionRecyclerViewAdapter();

            container.SetMatchParent();
            container.SetOrientationVertical();

            _CKLNavRV.SetWidthMatchParentHeightWrapContent();
            _CKLNavRV.SetPadding(UIReportChecklistViewHolder.PaddingX, UIReportChecklistViewHolder.PaddingY);

            // Stable ids let the RecyclerView keep rows matched across refreshes. They come from
            // GetSectionIdDelegate and GetItemIdDelegate, which are set in InitEvent.
            _CKLAdapter.HasStableIds = true;
            _CKLRV.SetMatchParent();
            _CKLRV.SetLayoutManager(new LinearLayoutManager(Activity));
            _CKLRV.SetItemAnimator(new DefaultItemAnimator());
            _CKLRV.SetAdapter(_CKLAdapter);
            _CKLRV.SetItemViewCacheSize(20);
            _CKLRV.FocusableInTouchMode = _CKLRV.Focusable = _CKLRV.MotionEventSplittingEnabled = false;
            _CKLRV.HasFixedSize = true;

            container.AddView(_CKLNavRV, separator, _CKLRV);
            _ContentTabContainer[1].AddView(container);
        }

        private void
            InitHTagContainer()
        {
            // Same structure as the checklist tab, but it fills tab container 2.
            var container = new LinearLayout(Activity);
            _HTagNavRV = new UINavigationRecyclerView(Activity);
            var separator = new UISeparator(Activity);
            _HTagRV = new RecyclerView(Activity);
            _HTagAdapter = new UISectionRecyclerViewAdapter();

            container.SetMatchParent();
            container.SetOrientationVertical();

            _HTagNavRV.SetWidthMatchParentHeightWrapContent();
            _HTagNavRV.SetPadding(UIReportChecklistViewHolder.PaddingX, UIReportChecklistViewHolder.PaddingY);

            _HTagAdapter.HasStableIds = true;
            _HTagRV.SetMatchParent();
            _HTagRV.SetLayoutManager(new LinearLayoutManager(Activity));
            _HTagRV.SetItemAnimator(new DefaultItemAnimator());
            _HTagRV.SetAdapter(_HTagAdapter);
            _HTagRV.SetItemViewCacheSize(20);
            _HTagRV.FocusableInTouchMode = _HTagRV.Focusable = _HTagRV.MotionEventSplittingEnabled = false;
            _HTagRV.HasFixedSize = true;

            container.AddView(_HTagNavRV, separator, _HTagRV);
            _ContentTabContainer[2].AddView(container);
        }

        /// <summary>
        /// Builds the top bar first, then one container per tab in tab order, so each container
        /// index matches its TabBarName index.
        /// </summary>
        protected override void
            InitLayout()
        {
            InitTopInputContainer();
            InitOverviewContainer();
            InitChecklistContainer();
            InitHTagContainer();
        }

        protected override void
            InitConstraint()
        {
            // ConstraintLayout constraints refer to views by id, so every constrained view and
            // their parent get an id here. These ids must stay unique within the layout.
            _TopContainer.Id = 100;
            _TabBarRV.Id = 101;
            _ExportBtn.Id = 102;
            _ExpandInputContainer.Id = 103;

            // A width of 0 together with left and right constraints stretches the tab strip across
            // the top bar at 45 dp high.
            _TabBarRV
                .SetDpLayoutParams<ConstraintLayout.LayoutParams>(0, 45)
                .LeftToLeft(_TopContainer)
                .TopToTop(_TopContainer)
                .RightToRight(_TopContainer);

            // The Export button sits at the bottom left and the expand switch group at the bottom
            // right, below the tab strip.
            _ExportBtn
                .LayoutTransform<ConstraintLayout.LayoutParams>()
                .LeftToLeft(_TopContainer)
                .BottomToBottom(_TopContainer);

            _ExpandInputContainer
                .SetWrapContent<ConstraintLayout.LayoutParams>()
                .RightToRight(_TopContainer)
                .BottomToBottom(_TopContainer);
        }

        protected override void
            InitEvent()
        {
            // The label text is set here, after InitLayout, because the view exists only from then
            // on.
            _ExpandLabel.Text = "Display Answers";

            // The overview container is attached by hand because _CurrentTabBarPosition is still
            // 0. TabBar_Click(0) then only sets up the search bar and returns before it would
            // attach a container.
            ContentView.AddView(_ContentTabContainer[0]);
            TabBar_Click(_CurrentTabBarPosition);
            // Both bar buttons stay disabled unless the controller reports the report as
            // insertable.
            _AddNavBtn.Enabled = _CameraNavBtn.Enabled =  Controller.Insertable;

            // The filter, search and expand handlers read _CurrentTabBarPosition when they run, so
            // they always act on the tab that is showing.
            SearchBar.FilterButton.Click += (s, e) =>  Controller.PushReportChecklistFilter(_CurrentTabBarPosition);
            SearchBar.TextChanged += (s, e) =>
            {
                 Controller.SearchResult(_CurrentTabBarPosition,  SearchBar.Text);
            };
            // A null argument asks the controller for a new item's detail screen rather than an
            // existing one.
            _AddNavBtn.Click += (s, e) =>  Controller.PushReportChecklistItemDetail(null);
            _CameraNavBtn.Click += (s, e) =>  Controller.TakePhoto();
            _ExportBtn.Click += (s, e) =>  Controller.PushPdfExportOption();
            _ExpandSwitch.CheckedChange += (s, e) =>  Controller.ExpandAll(_ExpandSwitch.Checked);

            //TabBarAdapter
            _TabBarAdapter.ItemCountDelegate = () => TabBarName.Length;
            // Tab holders get their text and selection state in TabBarAdapter_OnViewHolderBinding.
            _TabBarAdapter.OnCreateViewHolderDelegate = (parent, view_type) => new UITabBarViewHolder(Activity);
            _TabBarAdapter.OnViewHolderBinding += TabBarAdapter_OnViewHolderBinding;

            //OverviewAdapter
            _OverviewAdapter.ItemCountDelegate =  ()=> Controller.ParentList[0].Count;
            // Overview rows are module 0's parent list.
            _OverviewAdapter.OnCreateViewHolderDelegate = (parent, view_type) => new UIReportChecklistViewHolder(Activity);
            _OverviewAdapter.OnViewHolderBinding += OverviewAdapter_OnViewHolderBinding;

            //Overview Chart
            _OverviewChart.SelectionChanged += OverviewChart_SelectionChanged;

            //CKLNavRV
            _CKLNavRV.ItemCountDelegate = () => Controller.NavigationList[1].Count;
            // The breadcrumb titles come from the navigation entries. The last crumb, the current
            // level, is disabled, and clicking an earlier one navigates back to it.
            _CKLNavRV.GetTitleDelegate = p => Controller.NavigationList[1][p].DESCRIPTION;
            _CKLNavRV.ItemEnabledDelegate = p => p != Controller.NavigationList[1].Count - 1;
            _CKLNavRV.ItemClickHandler = p => Controller.Navigate(1, p);

            //CklAdapter
            _CKLAdapter.GetSectionCountDelegate =() => Controller.Level[1] == 1 ? 1 : Controller.ChildList[1].Count;
            _CKLAdapter.GetItemCountDelegate = s => ChecklistAdapter_GetItemCount(1, s);
            // Section headers are shown only while module 1 has an active filter.
            _CKLAdapter.HasHeaderDelegate = s => Controller.HasFilter(1);
            _CKLAdapter.GetSectionIdDelegate = s => Controller.ChildList[1][s].Key.Instance.Id;
            _CKLAdapter.GetItemIdDelegate = (s, p) => ChecklistAdapter_GetItemId(1, s, p);
            // Every section header uses NavigationViewType, which
            // ChecklistAdapter_OnViewHolderCreate turns into a navigation holder.
            _CKLAdapter.GetSectionViewTypeDelegate = s => NavigationViewType;
            _CKLAdapter.GetItemViewTypeDelegate = (s, p) => ChecklistAdapter_GetItemViewType(1, s, p);
            _CKLAdapter.OnCreateViewHolderDelegate = ChecklistAdapter_OnViewHolderCreate;
            // The lambdas add the module number so the two adapters can share the same handlers.
            _CKLAdapter.OnSectionViewHolderBinding += (v, p) => ChecklistAdapter_OnSectionViewHolderBinding(v, 1, p);
            _CKLAdapter.OnViewHolderBinding += (v, s, p) => ChecklistAdapter_OnViewHolderBinding(v, 1, s, p);

            //HTagNavRV
            _HTagNavRV.ItemCountDelegate = () => Controller.NavigationList[2].Count;
            _HTagNavRV.GetTitleDelegate = p => Controller.NavigationList[2][p].DESCRIPTION;
            _HTagNavRV.ItemEnabledDelegate = p => p != Controller.NavigationList[2].Count - 1;
            _HTagNavRV.ItemClickHandler = p => Controller.Navigate(2, p);

            //HTagAdapter
            _HTagAdapter.GetSectionCountDelegate =() => Controller.Level[2] == 1 ? 1 : Controller.ChildList[2].Count;
            _HTagAdapter.GetItemCountDelegate = s => ChecklistAdapter_GetItemCount(2, s);
            _HTagAdapter.HasHeaderDelegate = s => Controller.HasFilter(2);
            _HTagAdapter.GetSectionIdDelegate = s => Controller.ChildList[2][s].Key.Instance.Id;
            _HTagAdapter.GetItemIdDelegate = (s, p) => ChecklistAdapter_GetItemId(2, s, p);
            _HTagAdapter.GetSectionViewTypeDelegate = s => NavigationViewType;
            _HTagAdapter.GetItemViewTypeDelegate = (s, p) => ChecklistAdapter_GetItemViewType(2, s, p);
            _HTagAdapter.OnCreateViewHolderDelegate = ChecklistAdapter_OnViewHolderCreate;
            _HTagAdapter.OnSectionViewHolderBinding += (v, p) => ChecklistAdapter_OnSectionViewHolderBinding(v, 2, p);
            _HTagAdapter.OnViewHolderBinding += (v, s, p) => ChecklistAdapter_OnViewHolderBinding(v, 2, s, p);
        }

        #endregion

        #region Event method

        /// <summary>
        /// Opens on a long press of a normal child item, and only when the controller allows a
        /// quick action for that row. It offers categories 0, 1 and 5.
        /// </summary>
        private void
            ShowQuickActionMenu(
                View view, int module, int section, int position)
        {
            if (!Controller.AllowQuickAction(module, section, position))
                return;
            AndroidX.AppCompat.Widget.PopupMenu menu = new AndroidX.AppCompat.Widget.PopupMenu(Activity, view);
            menu.Menu.Add(ReportChecklist.CategoryList[0]);
            menu.Menu.Add(ReportChecklist.CategoryList[1]);
            menu.Menu.Add(ReportChecklist.CategoryList[5]);
            menu.MenuItemClick += (s, e) =>
            {
                var title = e.Item.TitleFormatted.ToString();
                // The clicked item is matched by its title text. Any title other than categories 0
                // and 1 applies category 5.
                if (title == ReportChecklist.CategoryList[0])
                     Controller.ApplyCategoryIndex(0, module, section, position);
                else if (title == ReportChecklist.CategoryList[1])
                     Controller.ApplyCategoryIndex(1, module, section, position);
                else
                     Controller.ApplyCategoryIndex(5, module, section, position);
            };
            menu.Show();
        }

        #endregion

        #region Event on click

        /// <summary>
        /// Runs on every tab click, including a click on the tab already selected, so the search
        /// bar state is reapplied each time. The container swap below happens only when the tab
        /// actually changes.
        /// </summary>
        private void
            TabBar_Click(
                int position)
        {
            if (position == 0)
            {
                // The overview has no search, filter or expand control, so all three are hidden or
                // disabled and the search text is cleared.
                SearchBar.SetText(null, false);
                SearchBar.Visibility =  ViewStates.Gone;
                SearchBar.SearchBar.Enabled =  false;
                SearchBar.FilterButton.Enabled =  false;
                _ExpandInputContainer.Visibility =  ViewStates.Gone;
            }
            else
            {
                // Restores the search text saved on the deepest navigation entry of that tab. With
                // no entries it passes null.
                SearchBar.SetText(Controller.NavigationList[position].LastOrDefault()?.TEXT_CONSTRAINT, false);
                SearchBar.Visibility =  ViewStates.Visible;
                SearchBar.SearchBar.Enabled =  true;
                SearchBar.FilterButton.Enabled =  true;
                SearchBar.FilterButton.Selected =  Controller.HasFilter(position);
                _ExpandInputContainer.Visibility =  ViewStates.Visible;
            }
            // Clicking the tab that is already selected stops here, after the search bar has been
            // refreshed.
            if (_CurrentTabBarPosition == position)
                return;

            (_TabBarRV.FindViewHolderForAdapterPosition(_CurrentTabBarPosition) as UITabBarViewHolder).ItemSelected =  false;
            // The old tab holder is deselected and its container detached. The position is then
            // updated inside the second lookup, so the new tab's holder is selected and its
            // container attached.
            _ContentTabContainer[_CurrentTabBarPosition].RemoveFromSuperview();
            (_TabBarRV.FindViewHolderForAdapterPosition(_CurrentTabBarPosition = position) as UITabBarViewHolder).ItemSelected =  true;
            ContentView.AddView(_ContentTabContainer[position]);
        }

        private void
            TabBarAdapter_OnViewHolderBinding(
                AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder view, int position)
        {
            // Each holder reports clicks back through TabBar_Click. Positions 0 and 2 are flagged
            // as the first and last tabs.
            var holder = (UITabBarViewHolder)view;
            holder.ItemClickHandler = TabBar_Click;
            holder.IsFirstItem(position == 0);
            holder.IsLastItem(position == 2);
            holder.TitleText = TabBarName[position];
            holder.ItemSelected = _CurrentTabBarPosition == position;
        }

        private void OverviewAdapter_OnViewHolderBinding(
            AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder view, int position)
        {
            UIReportChecklistViewHolder holder = (UIReportChecklistViewHolder)view;
            var list =  Controller.ParentList[0];
            var item = list[position];
            // Tapping an overview row runs an advanced search for that row in the controller and
            // then switches to the checklist tab.
            holder.ItemClickHandler = p =>
            {
                 Controller.SearchAdvancedForOverview(p);
                TabBar_Click(1);
            };
            holder.DescriptionText = item.Source.DESCRIPTION;
            holder.ItemCountText = item.Source.ITEM_COUNT.ToString();
            holder.DescriptionTextColor = holder.ItemCountTextColor = item.Instance.Color;
            holder.ItemCountTextBold = true;
            // The separator is drawn only for rows whose DONEITEM_COUNT is -1.
            holder.HideSeparator = item.Source.DONEITEM_COUNT != -1;
        }

        private void OverviewChart_SelectionChanged(object sender, Com.Syncfusion.Charts.SfChart.SelectionChangedEventArgs e)
        {
            // The index is read before the series selection is reset to -1, so no slice stays
            // highlighted. An index of -1 means nothing was selected and is ignored.
            var selectedIndex = e.P1.SelectedDataPointIndex;
            _OverviewPieSeries.SelectedDataPointIndex = -1;
            if (selectedIndex == -1)
                return;
            Controller.SearchAdvancedForChart(selectedIndex);
            TabBar_Click(1);
        }

        /// <summary>
        /// Stores the expanded flag on the section's key and refreshes only that section. Its row
        /// count can change because of ChecklistAdapter_GetItemCount.
        /// </summary>
        private void
            ReportChecklistNavigationViewHolder_ItemClickHandler(int module, int section, bool expanded)
        {
            Controller.ChildList[module][section].Key.Instance.Expanded = expanded;
            (module == 1 ? _CKLAdapter : _HTagAdapter).NotifyDataSetChanged(section);
        }

        /// <summary>
        /// Flipping Expanded changes the row's view type between the collapsed and expanded
        /// variants, so the item is rebound with a new holder.
        /// </summary>
        private void
            ReportChecklistItemViewHolder_ItemClickHandler(
                int module, int section, int position, bool expanded)
        {
            Controller.ChildList[module][section].List[position].Instance.Expanded = expanded;
            (module == 1 ? _CKLAdapter : _HTagAdapter).NotifyItemChanged(section, position);
        }

        /// <summary>
        /// At level 1 the single section shows every parent row. At level 2 a section shows all its
        /// items, unless a filter is active and the section is collapsed. For example, 8 items give
        /// 8 rows unfiltered, 8 when filtered and expanded, and 0 when filtered and collapsed. Any
        /// other level gives no rows.
        /// </summary>
        private int
            ChecklistAdapter_GetItemCount(
                int module, int section)
        {
            if (Controller.Level[module] == 1)
                return Controller.ParentList[module].Count;
            SortList<InstanceObject<Controllers.ReportChecklistController.Instance, CHECKLIST>, InstanceObject<Controllers.ReportChecklistController.Instance, CHECKLIST_ITEM>> childList = Controller.ChildList[module][section];
            if (Controller.Level[module] == 2)
                return !Controller.HasFilter(module) || childList.Key.Instance.Expanded ? childList.List.Count : 0;
            return 0;
        }

        /// <summary>
        /// The ids come from the same lists that supply the rows at each level, which keeps the
        /// adapter's stable ids in step with the data.
        /// </summary>
        private long
            ChecklistAdapter_GetItemId(
                int module, int section, int position) =>
            Controller.Level[module] == 1
                ? Controller.ParentList[module][position].Instance.Id
                : Controller.ChildList[module][section].List[position].Instance.Id;

        /// <summary>
        /// At level 2 the row type comes from two flags, loose item or not and expanded or not,
        /// giving four child types. Every other level uses ParentViewType.
        /// </summary>
        private int
            ChecklistAdapter_GetItemViewType(
                int module, int section, int position)
        {
            if (Controller.Level[module] == 2)
            {
                InstanceObject<Controllers.ReportChecklistController.Instance, CHECKLIST_ITEM> childInstanceObject = Controller.ChildList[module][section].List[position];
                if (!childInstanceObject.Instance.Expanded)
                    return childInstanceObject.Source.IS_LOOSE_ITEM ? ChildLooseItemViewType : ChildViewType;
                return childInstanceObject.Source.IS_LOOSE_ITEM ? ChildExpandLooseItemViewType : ChildExpandViewType;
            }
            return ParentViewType;
        }

        /// <summary>
        /// Maps each view type to its holder class. The default branch also serves
        /// NavigationViewType for section headers.
        /// </summary>
        private RecyclerView.ViewHolder
            ChecklistAdapter_OnViewHolderCreate(ViewGroup parent, int view_type)
        {
            switch (view_type)
            {
                case ChildViewType:
                    return new UIReportChecklistItemViewHolder.UIWithInfoViewHolder(Activity);
                case ChildExpandViewType:
                    return new UIReportChecklistItemViewHolder.UIWithInfoViewHolder.UILabelExpandViewHolder(Activity);
                case ChildLooseItemViewType:
                    return new UIReportChecklistItemViewHolder(Activity);
                case ChildExpandLooseItemViewType:
                    return new UIReportChecklistItemViewHolder.UILooseItemExpandViewHolder(Activity);
                case ParentViewType:
                    return new UIReportChecklistViewHolder(Activity);
                default:
                    return new UIReportChecklistNavigationViewHolder(Activity);
            }
        }

        /// <summary>
        /// The header's selected state mirrors the section's Expanded flag, and toggling it goes
        /// back through ReportChecklistNavigationViewHolder_ItemClickHandler.
        /// </summary>
        private void
            ChecklistAdapter_OnSectionViewHolderBinding(
                RecyclerView.ViewHolder view, int module, int section)
        {
            UIReportChecklistNavigationViewHolder holder = (UIReportChecklistNavigationViewHolder)view;
            CHECKLIST source = Controller.ChildList[module][section].Key.Source;
            holder.SelectedChangedHandler = (p, v) => ReportChecklistNavigationViewHolder_ItemClickHandler(module, section, v);
            holder.DescriptionText = source.EXTRA_DESCRIPTION;
            holder.ItemSelected = Controller.ChildList[module][section].Key.Instance.Expanded;
        }

        private void
            ChecklistAdapter_OnViewHolderBinding(
                RecyclerView.ViewHolder view, int module, int section, int position)
        {
            // Dispatches on the holder's view type, which ChecklistAdapter_GetItemViewType has
            // already chosen, so each cast matches the holder built for that type.
            if (view.ItemViewType == ChildViewType)
            {
                //child view
                UIReportChecklistItemViewHolder.UIWithInfoViewHolder holder = (UIReportChecklistItemViewHolder.UIWithInfoViewHolder)view;
                var data = Controller.ChildList[module][section].List[position];
                SetChildViewHolder(holder, data.Source, module, section, position);
            }
            else if (view.ItemViewType == ChildExpandViewType)
            {
                //child expand view
                UIReportChecklistItemViewHolder.UIWithInfoViewHolder.UILabelExpandViewHolder holder = (UIReportChecklistItemViewHolder.UIWithInfoViewHolder.UILabelExpandViewHolder)view;
                var data = Controller.ChildList[module][section].List[position];
                SetChildViewHolder(holder, data.Source, module, section, position);
                // Expanded normal items also show the chosen condition and the comments.
                holder.RatingText = data.Source.INPUT_INSPCOND_DESCRIPTION;
                holder.CommentText = data.Source.INPUT_COMMENTS;
            }
            else if (view.ItemViewType == ChildLooseItemViewType)
            {
                //child loose item
                UIReportChecklistItemViewHolder holder = (UIReportChecklistItemViewHolder)view;
                var data = Controller.ChildList[module][section].List[position];
                SetChildLooseItemViewHolder(holder, data.Source, module, section, position);
            }
            else if (view.ItemViewType == ChildExpandLooseItemViewType)
            {
                //child loose item expand
                UIReportChecklistItemViewHolder.UILooseItemExpandViewHolder holder = (UIReportChecklistItemViewHolder.UILooseItemExpandViewHolder)view;
                var data = Controller.ChildList[module][section].List[position];
                SetChildLooseItemViewHolder(holder, data.Source, module, section, position);
                // Expanded loose items add only the condition, because their comments are already
                // shown as the description.
                holder.RatingText = data.Source.INPUT_INSPCOND_DESCRIPTION;
            }
            else
            {

                // Only level-1 parent rows reach this branch. Tapping one moves the controller to
                // the next level for that record id.
                UIReportChecklistViewHolder holder = (UIReportChecklistViewHolder)view;
                var instanceObject = Controller.ParentList[module][position];
                var item = instanceObject.Source;
                holder.ItemClickHandler = p =>  Controller.NextLevel(module, item.REC_ID);
                holder.DescriptionText = item.DESCRIPTION;
                // These two record ids show only a plain item count and are never marked
                // completed. Other rows show done/total, for example 3/5, and are completed only
                // when both counts are equal, as in 5/5.
                if (item.REC_ID == "NItem" || item.REC_ID == "New Item")
                {
                    holder.ItemCountText = item.ITEM_COUNT.ToString();
                    holder.IsCompleted = false;
                }
                else
                {
                    holder.ItemCountText = $"{item.DONEITEM_COUNT}/{item.ITEM_COUNT}";
                    holder.IsCompleted = item.DONEITEM_COUNT == item.ITEM_COUNT;
                }
            }
        }

        private void
            SetChildViewHolder(
                UIReportChecklistItemViewHolder.UIWithInfoViewHolder holder,
                CHECKLIST_ITEM item,
                int module, int section, int position)
        {
            // The handlers capture module, section and position at bind time. They rely on the
            // adapter rebinding rows whenever the lists change.
            holder.ItemClickHandler = (p, v) =>  Controller.PushReportChecklistItemDetail(module, section, position);
            holder.ItemLongClickHandler = (p, v) => ShowQuickActionMenu(v, module, section, position);
            holder.InfoClickHandler = p =>  Controller.PushChecklistItemInfo(module, section, position);
            holder.TitleText = item.CHECKLISTITEM_CODE;
            holder.DescriptionText = ((CHECKLIST)item).DESCRIPTION;
            holder.CategoryPosition = item.INPUT_CATEGORY_INDEX;
            // IsMajor is set only when PRIORITY_STATUS equals "87".
            holder.IsMajor = item.PRIORITY_STATUS == "87";
        }

        /// <summary>
        /// Loose items show their comments as the description and get only a tap handler, with no
        /// long-press menu and no info button.
        /// </summary>
        private void
            SetChildLooseItemViewHolder(
                UIReportChecklistItemViewHolder holder,
                CHECKLIST_ITEM item,
                int module, int section, int position)
        {
            holder.ItemClickHandler = (p, v) =>  Controller.PushReportChecklistItemDetail(module, section, position);
            holder.TitleText = item.CHECKLISTITEM_CODE;
            holder.DescriptionText = item.INPUT_COMMENTS;
            holder.CategoryPosition = item.INPUT_CATEGORY_INDEX;
        }

        #endregion

    }
}
