/*
 * The main report list screen. Under the nav bar it shows a button that creates a new report, then
 * a RecyclerView of reports with a spinner and a "No result" label laid over its top. All data
 * lives in Controller.ReportList.ResultList, which the adapter reads directly for both counts and
 * rows. Search text goes to Controller.SearchResult. The controller later calls
 * NotifyDataSetChanged, which hides the spinner once loading is done. Reset puts the screen back
 * into its loading state and sets the title and the new-report permission. Back sends the whole
 * task to the background instead of closing the screen.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Android.Framework.Core;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Inspection;
using static TELNORO.Mobile.Infrastructure.Utilities;
using TELNORO.Style.Android.UIKit;
using FFImageLoading.Views;
using InspectionAndroid.Controllers;
using InspectionAndroid.CustomLayout.CustomRecyclerViewHolder;
using InspectionAndroid.Interfaces;
using TELNORO.Mobile.Inspection.Models;

namespace InspectionAndroid.Activities
{
    [Activity(
                Theme = "@style/AppTheme",
                ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize,
                WindowSoftInputMode = SoftInput.StateAlwaysVisible | SoftInput.AdjustResize
             )]
    public class ReportOverviewActivity :
                                        UIBaseSearchBarNavigationActivity<ReportOverviewController>,
                                        IUITabControl,
                                        IReportOverviewActivity,
                                        IReset
    {
        UITextButton _MenuNavBtn;

        LinearLayout _TopContainer;
        ConstraintLayout _ContentContainer;
        UITextLabel _ProgressLabel;
        UITextButton _NewReportBtn;
        RecyclerView _ReportRV;
        UIRecyclerViewAdapter _ReportAdapter;
        ProgressBar _Progress;
        UISeparator _Separator;

        public string TabBarTitle => "Audit/Inspection";
        public string TabBarIcon => "\uf2c1";
        public string SearchText { get => SearchBar.Text; set => SearchBar.SetText(value, false); }

        /// <summary>
        /// Setting this to true makes the activity attach its back button itself.
        /// </summary>
        public override bool ManualAttachBackButton => true;

        public override bool ViewBackPressed()
        {
            // Moves the app's task behind other apps, so back leaves this root screen alive
            // instead of finishing it.
            Activity.MoveTaskToBack(true);
            return false;
        }

        /// <summary>
        /// While the controller is loading or still has a pending reset, the spinner stays visible
        /// and only the rows are refreshed. After that, the spinner is hidden and "No result" is
        /// shown only if the result list is empty. For example, a finished search with 0 matches
        /// shows the label over an empty list.
        /// </summary>
        public override void NotifyDataSetChanged()
        {
            if (!Controller.IsLoading && !Controller.HasReset)
            {
                _Progress.Visibility = ViewStates.Gone;
                _ProgressLabel.Visibility = Controller.ReportList.ResultList.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            }

            _ReportAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Puts the view back into its loading state: spinner shown and label hidden, until the
        /// next NotifyDataSetChanged that runs after loading is done.
        /// </summary>
        public void Reset()
        {
            TitleText = AppSetting.VESSEL.VESSEL_NAME;
            // New reports can be created only when the granted level is at least 12.
            _NewReportBtn.Enabled = AppSetting.IS_REPORT_AU_IA_GRANTED >= 12;
            _ProgressLabel.Visibility = ViewStates.Gone;
            _Progress.Visibility = ViewStates.Visible;
        }

        protected override void InitNavigation()
        {
            SubtitleText = "Audit/Inspection Overview";
            InsertLeftBarLogo(2131165274);

            SearchBar.HideFilterButton = true;

            _MenuNavBtn = AddRightBarItem("\uf0c9");
        }

        private void InitTopInputContainer()
        {
            _TopContainer = new LinearLayout(Activity);
            _NewReportBtn = UIThemeButton.ThemeRectangle(Activity, "New Audit/Inspection");
            _Separator = new UISeparator(Activity);

            _TopContainer.SetWidthMatchParentHeightWrapContent();
            _TopContainer.SetDpPadding(25);
            _TopContainer.SetOrientationVertical();

            _NewReportBtn.SetWidthMatchParentHeightWrapContent();
            _TopContainer.AddView(_NewReportBtn);

            ContentView.AddView(_TopContainer, _Separator);
        }

        private void InitReportRecyclerView()
        {
            _ContentContainer = new ConstraintLayout(Activity);
            _ReportRV = new RecyclerView(Activity);
            _ReportAdapter = new UIRecyclerViewAdapter();
            _ProgressLabel = new UITextLabel(Activity);
            _Progress = new ProgressBar(Activity);

            _ContentContainer.SetMatchParent();

            // Set before SetAdapter because RecyclerView refuses to change stable-id mode once the
            // adapter has registered observers. The ids come from GetItemIdDelegate, so they must
            // be unique for each row.
            _ReportAdapter.HasStableIds = true;
            _ReportRV.SetLayoutManager(new LinearLayoutManager(Activity));
            _ReportRV.SetItemAnimator(new DefaultItemAnimator());
            _ReportRV.SetItemViewCacheSize(20);
            _ReportRV.SetAdapter(_ReportAdapter);
            _ReportRV.FocusableInTouchMode = _ReportRV.Focusable = _ReportRV.MotionEventSplittingEnabled = false;
            _ReportRV.HasFixedSize = true;

            _ProgressLabel.FontDefault(14);
            _ProgressLabel.Gravity = GravityFlags.CenterHorizontal;

            // Views are added in this order, so the spinner and the label are drawn on top of the
            // list.
            _ContentContainer.AddView(_ReportRV, _Progress, _ProgressLabel);
            ContentView.AddView(_ContentContainer);
        }

        protected override void InitLayout()
        {
            InitTopInputContainer();
            InitReportRecyclerView();
        }

        /// <summary>
        /// ConstraintLayout links views by id, so each view gets a distinct id before its
        /// constraints are set.
        /// </summary>
        protected override void InitConstraint()
        {
            _ContentContainer.Id = 100;
            _ReportRV.Id = 101;
            _ProgressLabel.Id = 102;
            _Progress.Id = 103;

            // A size of 0 by 0, with constraints on all four sides, stretches the list over the
            // whole container.
            _ReportRV.SetDpLayoutParams<ConstraintLayout.LayoutParams>(0, 0).LeftToLeft(_ContentContainer).RightToRight(_ContentContainer).TopToTop(_ContentContainer).BottomToBottom(_ContentContainer);
            // The label and the spinner both span the full width at the top with a 25dp margin and
            // overlap each other. NotifyDataSetChanged and Reset make sure only one of them is
            // visible.
            _ProgressLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(_ContentContainer).TopToTop(_ContentContainer).RightToRight(_ContentContainer);
            _ProgressLabel.SetDpMarginTop(25);
            _Progress.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(_ContentContainer).TopToTop(_ContentContainer).RightToRight(_ContentContainer);
            _Progress.SetDpMarginTop(25);
        }

        protected override void InitEvent()
        {
            _ProgressLabel.Text = "No result";
            _ProgressLabel.Visibility = ViewStates.Gone;

            _MenuNavBtn.Click += delegate { HomeController.PresentMenu(Activity); };

            SearchBar.TextChanged += (s, e) => Controller.SearchResult(SearchBar.Text);
            // Passes -1 instead of a row's value, and the detail screen opens from there.
            _NewReportBtn.Click += (s, e) => Controller.PresentReportDetail(-1);

            _ReportAdapter.ItemCountDelegate = () => Controller.ReportList.ResultList.Count;
            // The stable id is taken from the row's Instance, while the binding reads the report
            // fields from Source.
            _ReportAdapter.GetItemIdDelegate = p => Controller.ReportList.ResultList[p].Instance.Id;

            _ReportAdapter.OnCreateViewHolderDelegate = (p, t) => new UIReportOverviewViewHolder(Activity);
            _ReportAdapter.OnViewHolderBinding += ReportAdapter_OnViewHolderBinding;
        }

        void ReportAdapter_OnViewHolderBinding(RecyclerView.ViewHolder view, int position)
        {
            UIReportOverviewViewHolder _view = (UIReportOverviewViewHolder)view;
            var _source = Controller.ReportList.ResultList[position];
            REPORT_INFO _report = _source.Source;

            // Tapping Info and long-pressing a row both open the report detail. A plain tap opens
            // the report's checklist.
            _view.InfoClickHandler = Controller.PresentReportDetail;
            _view.ItemClickHandler = Controller.PresentReportChecklist;
            _view.ItemLongClickHandler = Controller.PresentReportDetail;

            // Each missing text field shows "-" so that no label is left blank.
            _view.TypeText = _report.INSPECT_DESCRIPTION ?? "-";
            _view.TitleText = _report.PORT_DESCRIPTION ?? "-";
            _view.DescriptionText = _report.AUDITOR_NAME ?? "-";
            _view.DateText = _report.INSPECT_DATE_FROM?.ToString("dd/MM/yyyy") ?? "-";
            _view.FindingCount = _report.FINDINGS_TOTAL;
            // Shown as completed over total, for example 7 completed of 20 items gives "7/20".
            _view.ItemCountText = String.Format("{0}/{1}", _report.ITEM_COMPLETED_TOTAL, _report.ITEM_TOTAL);
            _view.Percentage = _report.PERCENTAGE;
        }
    }
}
