/*
 * Builds the home screen entirely in code as one scrolling column. The column holds a gradient
 * header with a menu button and logo, then a user row with a sync button, a vessel field, two
 * action buttons and a horizontally paged report list. InitConstraint and InitEvent use views that
 * InitLayout creates, so they depend on it running first. Controller.ReportList feeds the list:
 * the adapter reads its count and items through delegates, and the Notify overrides swap the
 * progress bar for the list once data arrives. Reset reapplies permissions and user and vessel
 * text from AppSetting and returns the list to its loading state.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using static TELNORO.Style.Android.UITheme;
using TELNORO.Style.Android.UIKit;
using AndroidX.RecyclerView.Widget;
using AndroidX.ConstraintLayout.Widget;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Models;
using InspectionAndroid.Controllers;
using InspectionAndroid.Interfaces;
using InspectionAndroid.CustomLayout.CustomRecyclerViewHolder;
using UIThemeColor = TELNORO.Style.Android.UITheme.Color;
using Color = Android.Graphics.Color;

namespace InspectionAndroid.Activities
{
    [Activity(Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan, ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    public class HomeActivity : UIBaseActivity<HomeController>, IUITabControl, IReset
    {

        #region Instance member

        public const int BarLogoResourceId = Resource.Drawable.TelnoroLogoDark;

        /// <summary>
        /// Spacing in dp shared by the Init methods: PaddingX is the content column's side padding,
        /// ItemSpacingX the gap between views in a row, and ItemSpacingY the gap above each stacked
        /// section.
        /// </summary>
        public const int PaddingX = 25;
        public const int PaddingY = 25;
        public const int ItemSpacingX = 15;
        public const int ItemSpacingY = 30;

        /// <summary>
        /// View type codes returned by ReportAdapter_GetItemViewType and switched on when creating
        /// and binding holders; a REPORT_INFO item maps to 0 and any other item maps to 1.
        /// </summary>
        public const int ReportViewType = 0;
        public const int ReportEventViewType = 1;

        UITextButton _MenuNavBtn;

        ScrollView _MainScrollView;
        LinearLayout _MainContainer;
        LinearLayout _LogoContainer;
        LinearLayout _ContentContainer;
        LinearLayout _UserInfoContainer;
        LinearLayout _ReportSummaryContainer;
        ConstraintLayout _NavigationContainer;

        /// <summary>
        /// _CameraBtn is assigned the second view of _FindingBtn, so it is part of that control but
        /// gets its own click handler.
        /// </summary>
        UITextButton _CameraBtn;
        UITextButton _ReportBtn;

        UITextLabel _UserLabel;
        UITextLabel _UserNameLabel;

        UIDoubleView<UITextLabel, UITextLabel> _SyncBtn;
        UIDoubleView<UITextLabel, UITextButton> _FindingBtn;
        /// <summary>
        /// The inner second label of this composite shows the vessel name, and its outer second
        /// view opens the restore-database flow.
        /// </summary>
        UIDoubleView<UITextLabel, UIDoubleView<UITextLabel, UITextLabel>> _VesselPopover;

        RecyclerView _ReportRV;
        UIRecyclerViewAdapter _ReportAdapter;
        ProgressBar _ReportProgress;

        #endregion

        public string TabBarTitle { get => "Home"; }
        public string TabBarIcon { get => "\uf015"; }

        #region Instance method

        /// <summary>
        /// Back on the home screen moves the whole task to the background instead of finishing this
        /// activity.
        /// </summary>
        public override bool ViewBackPressed()
        {
            Activity.MoveTaskToBack(true);
            return false;
        }

        public override void NotifyItemChanged(int position) => _ReportAdapter.NotifyItemChanged(position);

        /// <summary>
        /// Hides the spinner and shows the summary and list only when ReportList has items. It then
        /// refreshes the whole adapter and scrolls to the inserted position so the new card is on
        /// screen. For example, inserting the first report takes the count from 0 to 1, so both
        /// views become Visible.
        /// </summary>
        public override void NotifyItemInserted(int position)
        {
            _ReportProgress.Visibility = ViewStates.Gone;
            _ReportSummaryContainer.Visibility = _ReportRV.Visibility = Controller.ReportList.Count == 0 ? ViewStates.Gone : ViewStates.Visible;

            _ReportAdapter.NotifyDataSetChanged();
            _ReportRV.ScrollToPosition(position);
        }

        /// <summary>
        /// Uses the same visibility rule as an insert, so removing the last report leaves a count
        /// of 0 and hides the whole summary section, title included.
        /// </summary>
        public override void NotifyItemRemoved(int position)
        {
            _ReportProgress.Visibility = ViewStates.Gone;
            _ReportSummaryContainer.Visibility = _ReportRV.Visibility = Controller.ReportList.Count == 0 ? ViewStates.Gone : ViewStates.Visible;

            _ReportAdapter.NotifyItemRemoved(position);
        }

        /// <summary>
        /// The progress bar is hidden even when the reload comes back empty; in that case the
        /// summary section stays Gone.
        /// </summary>
        public override void NotifyDataSetChanged()
        {
            _ReportProgress.Visibility = ViewStates.Gone;
            _ReportSummaryContainer.Visibility = _ReportRV.Visibility = Controller.ReportList.Count == 0 ? ViewStates.Gone : ViewStates.Visible;

            _ReportAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Puts the screen into its pre-load state. Each button is enabled only when its AppSetting
        /// permission value is at least 12; the camera icon shares the finding permission. Labels
        /// are refilled from AppSetting and Configuration, and the list stays hidden behind the
        /// progress bar until a Notify method runs. AppSetting.VESSEL and AppSetting.USER are
        /// dereferenced, so they must be non-null here.
        /// </summary>
        public void Reset()
        {
            _FindingBtn.Enabled = _CameraBtn.Enabled = AppSetting.IS_REPORT_EVENT_GRANTED >= 12;
            _ReportBtn.Enabled = AppSetting.IS_REPORT_AU_IA_GRANTED >= 12;

            _VesselPopover.SecondView.SecondView.Text = AppSetting.VESSEL.VESSEL_NAME;
            _UserLabel.Text = TELNORO.Mobile.Inspection.Configuration.GetLoginUserNamePreview();
            _UserNameLabel.Text = AppSetting.USER.NAME;

            _ReportRV.Visibility = ViewStates.Gone;
            _ReportProgress.Visibility = ViewStates.Visible;
            _ReportSummaryContainer.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// The scroll view wraps a vertical LinearLayout that every other section is added to, so
        /// the whole home screen scrolls as one column.
        /// </summary>
        void InitMainContainer()
        {
            _MainScrollView = new ScrollView(Activity);
            _MainContainer = new LinearLayout(Activity);

            _MainScrollView.SetMatchParent();
            _MainContainer.SetMatchParent();

            _MainContainer.SetOrientationVertical();

            _MainScrollView.AddView(_MainContainer);
            ContentView.AddView(_MainScrollView);
        }

        /// <summary>
        /// The header band is a ConstraintLayout filled by an image with a top-to-bottom
        /// blue-to-white gradient background, with the menu button laid over it. Their positions
        /// are set in InitConstraint.
        /// </summary>
        void InitNavigationContainer()
        {
            _NavigationContainer = new ConstraintLayout(Activity);

            var img = new ImageView(Activity);
            _MenuNavBtn = UIThemeButton.NavigationBarIcon(Activity, "\uf0c9");

            _NavigationContainer.SetDpWidthMatchParent(265);

            img.SetMatchParent();
            img.Background = new GradientDrawable(GradientDrawable.Orientation.TopBottom, new int[] { Color.Rgb(6, 90, 194), Color.White });
            img.SetScaleType(ImageView.ScaleType.CenterInside);
            img.SetImageResource(2131165308);

            _MenuNavBtn.TextSize = 30;

            // The image is added before the button, so the button is drawn on top of it.
            _NavigationContainer.AddView(img, _MenuNavBtn);
            _MainContainer.AddView(_NavigationContainer);
        }

        /// <summary>
        /// Stacks the logo and two fixed single-line titles, ellipsized at the end if too wide, and
        /// centred horizontally. This must run after InitNavigationContainer because it adds itself
        /// into _NavigationContainer.
        /// </summary>
        void InitLogoContainer()
        {
            _LogoContainer = new LinearLayout(Activity);

            var icon = new ImageView(Activity);
            var title = new UITextLabel(Activity);
            var subTitle = new UITextLabel(Activity);

            _LogoContainer.SetWrapContent();
            _LogoContainer.SetOrientationVertical();
            _LogoContainer.SetGravity(GravityFlags.CenterHorizontal);

            icon.SetDpLayoutParams(70, 70);
            icon.SetImageResource(Resource.Drawable.TelnoroLogo);

            title.SetWrapContent();
            title.SetDpMarginTop(5);
            title.FontMontserratBold(18);
            title.SetSingleLine(true);
            title.SetTextColor(Color.Black);
            title.Ellipsize = TextUtils.TruncateAt.End;
            title.Text = "BASSnet";

            subTitle.SetWrapContent();
            subTitle.SetDpMarginTop(2);
            subTitle.FontMontserratBold(18);
            subTitle.SetSingleLine(true);
            subTitle.SetTextColor(Color.Black);
            subTitle.Ellipsize = TextUtils.TruncateAt.End;
            subTitle.Text = "Safety & Quality";

            _LogoContainer.AddView(icon, title, subTitle);
            _NavigationContainer.AddView(_LogoContainer);
        }

        /// <summary>
        /// Padded vertical column below the header that holds all remaining sections; the four Init
        /// methods that follow add into it, so it must exist first.
        /// </summary>
        void InitContentContainer()
        {
            _ContentContainer = new LinearLayout(Activity);

            _ContentContainer.SetWidthMatchParentHeightWrapContent();
            _ContentContainer.SetDpMarginTop(ItemSpacingY);
            _ContentContainer.SetDpPaddingX(PaddingX);
            _ContentContainer.SetOrientationVertical();

            _MainContainer.AddView(_ContentContainer);
        }

        /// <summary>
        /// Builds a row of a 60 dp circular badge, then the user name, which takes the remaining
        /// width through weight 1 and ellipsizes, then the sync button at the end.
        /// </summary>
        void InitUserInfoContainer()
        {
            _UserInfoContainer = new LinearLayout(Activity);

            _UserLabel = new UITextLabel(Activity);
            _UserNameLabel = new UITextLabel(Activity);

            _SyncBtn = UIThemeButton.TransparentIconWithTitle(Activity, "\uf021", "Sync", ItemSpacingX, Color.Black);

            _UserInfoContainer.SetWidthMatchParentHeightWrapContent();
            _UserInfoContainer.SetGravity(GravityFlags.CenterVertical);

            _UserLabel.SetDpLayoutParams(60, 60);
            _UserLabel.FontDefaultBold(18);
            _UserLabel.SetTextColor(Color.Rgb(3, 98, 63));
            _UserLabel.Background = UIThemeDrawable.SolidOvalDrawable(Color.Rgb(193, 240, 223));
            _UserLabel.Gravity = GravityFlags.Center;

            _UserNameLabel.SetWidthMatchParentHeightWrapContent<LinearLayout.LayoutParams>();
            _UserNameLabel.SetDpMarginLeft(ItemSpacingX);
            _UserNameLabel.SetLinearWeight(1);
            _UserNameLabel.FontDefaultBold(18);
            _UserNameLabel.SetSingleLine(true);
            _UserNameLabel.SetTextColor(Color.Black);
            _UserNameLabel.Ellipsize = TextUtils.TruncateAt.End;

            _SyncBtn.SetDpMarginLeft(ItemSpacingX);

            _UserInfoContainer.AddView(_UserLabel, _UserNameLabel, _SyncBtn);
            _ContentContainer.AddView(_UserInfoContainer);
        }

        void InitVesselInputContainer()
        {
            _VesselPopover = UIThemeEditText.TitlePopoverTextbox(Activity, "Vessel");

            _VesselPopover.SetWidthMatchParentHeightWrapContent();
            _VesselPopover.SetDpMarginTop(ItemSpacingY);

            _ContentContainer.AddView(_VesselPopover);
        }

        /// <summary>
        /// The finding button is a composite whose second view is a touchable icon. Keeping that
        /// view as _CameraBtn lets taps on the icon take a photo while taps elsewhere open a new
        /// finding.
        /// </summary>
        void InitActionButtonContainer()
        {
            _FindingBtn = UIThemeButton.ThemeRectangleTextLeftAlignWithTouchableIcon(Activity, "New Finding", "\uf030");
            _CameraBtn = _FindingBtn.SecondView;
            _ReportBtn = UIThemeButton.ThemeRectangleTextLeftAlign(Activity, "New Audit/Inspection");

            _FindingBtn.SetDpWidthMatchParent(75);
            _FindingBtn.SetDpMarginTop(ItemSpacingY);

            _ReportBtn.SetDpWidthMatchParent(75);
            _ReportBtn.SetDpMarginTop(ItemSpacingY);

            _ContentContainer.AddView(_FindingBtn, _ReportBtn);
        }

        /// <summary>
        /// Builds a title, a progress bar and a horizontal RecyclerView. The list starts Gone, so
        /// the progress bar shows until a Notify method reports data.
        /// </summary>
        void InitReportSummaryContainer()
        {
            _ReportSummaryContainer = new LinearLayout(Activity);

            var title = new UITextLabel(Activity);
            _ReportRV = new RecyclerView(Activity);
            _ReportAdapter = new UIRecyclerViewAdapter();
            var snapHelper = new PagerSnapHelper();
            _ReportProgress = new ProgressBar(Activity); ;

            _ReportSummaryContainer.SetWidthMatchParentHeightWrapContent();
            _ReportSummaryContainer.SetOrientationVertical();
            _ReportSummaryContainer.SetDpMarginTop(ItemSpacingY);

            title.SetWidthMatchParentHeightWrapContent();
            title.FontDefaultBold(14);
            title.SetTextColor(UIThemeColor.EditText.Title.ToColorStateList());
            title.Text = "Report Summary";

            // Stable ids let RecyclerView keep item identity and animate across full data set
            // refreshes.
            _ReportAdapter.HasStableIds = true;

            _ReportRV.SetWidthMatchParentHeightWrapContent();
            _ReportRV.SetDpMarginTop(16);
            _ReportRV.SetLayoutManager(new LinearLayoutManager(Activity) { Orientation = LinearLayoutManager.Horizontal });
            _ReportRV.SetItemAnimator(new DefaultItemAnimator());
            _ReportRV.SetAdapter(_ReportAdapter);
            _ReportRV.SetItemViewCacheSize(20);
            // The list takes no focus, and multi-touch events are not split between cards.
            _ReportRV.Focusable = _ReportRV.FocusableInTouchMode = _ReportRV.MotionEventSplittingEnabled = false;
            _ReportRV.HasFixedSize = true;
            _ReportRV.Visibility = ViewStates.Gone;

            // Makes horizontal scrolling settle on one card at a time.
            snapHelper.AttachToRecyclerView(_ReportRV);

            _ReportProgress.SetWidthMatchParentHeightWrapContent();
            _ReportProgress.SetDpMarginTop(16);

            _ReportSummaryContainer.AddView(title, _ReportProgress, _ReportRV);
            _ContentContainer.AddView(_ReportSummaryContainer);
        }

        /// <summary>
        /// Order matters because each step adds into a container created by an earlier one. For
        /// example, InitLogoContainer adds into _NavigationContainer, and the last four add into
        /// _ContentContainer.
        /// </summary>
        protected override void InitLayout()
        {
            InitMainContainer();
            InitNavigationContainer();
            InitLogoContainer();
            InitContentContainer();

            InitUserInfoContainer();
            InitVesselInputContainer();
            InitActionButtonContainer();
            InitReportSummaryContainer();
        }

        /// <summary>
        /// ConstraintLayout constraints refer to views by id, so the header and its two children
        /// get fixed ids before being constrained. The menu button is pinned to the header's
        /// top-right and the logo block to its bottom-left, each with dp margins.
        /// </summary>
        protected override void InitConstraint()
        {

            _NavigationContainer.Id = 100;
            _MenuNavBtn.Id = 101;
            _LogoContainer.Id = 102;

            _MenuNavBtn.SetWrapContent<ConstraintLayout.LayoutParams>()
                .TopToTop(_NavigationContainer)
                .RightToRight(_NavigationContainer);
            _MenuNavBtn.SetDpMargin(0, 25, 25, 0);

            _LogoContainer.LayoutTransform<ConstraintLayout.LayoutParams>()
                .LeftToLeft(_NavigationContainer)
                .BottomToBottom(_NavigationContainer);
            _LogoContainer.SetDpMargin(25, 0, 0, 10);
        }

        /// <summary>
        /// New finding and new report open with position -1, and the finding also gets null as its
        /// second argument; list taps instead pass the card's position.
        /// </summary>
        protected override void InitEvent()
        {
            _MenuNavBtn.Click += (s, e) => HomeController.PresentMenu(Activity);
            _SyncBtn.Click += (s, e) => Controller.Synchronize();
            _VesselPopover.SecondView.Click += (s, e) => Controller.PresentRestoreDatabase();

            _FindingBtn.Click += (s, e) => Controller.PresentFindingDetail(-1, null);
            _CameraBtn.Click += (s, e) => Controller.TakePhoto();

            _ReportBtn.Click += (s, e) => Controller.PresentReportDetail(-1);

            // The adapter keeps no data of its own; count, view type, holder creation and binding
            // are all looked up from Controller.ReportList at call time.
            _ReportAdapter.ItemCountDelegate = () => Controller.ReportList.Count;
            _ReportAdapter.GetItemViewTypeDelegate = ReportAdapter_GetItemViewType;
            _ReportAdapter.OnCreateViewHolderDelegate = ReportAdapter_OnViewHolderCreate;
            _ReportAdapter.OnViewHolderBinding += ReportAdapter_OnViewHolderBinding;
        }

        /// <summary>
        /// REPORT_INFO entries get the audit/inspection card; any other entry is cast to
        /// REPORT_EVENT_INFO when bound.
        /// </summary>
        int ReportAdapter_GetItemViewType(int position)
        {
            if (Controller.ReportList[position] is REPORT_INFO)
                return ReportViewType;

            return ReportEventViewType;
        }

        RecyclerView.ViewHolder ReportAdapter_OnViewHolderCreate(ViewGroup parent, int view_type)
        {
            if (view_type == ReportViewType)
                return new UIHomeReportViewHolder(Activity);

            return new UIHomeReportEventViewHolder(Activity);
        }

        /// <summary>
        /// Holders are reused, so the click handlers and every text are reassigned on each bind.
        /// Missing strings show "-", and creation dates are formatted as day/month/four-digit year.
        /// </summary>
        void ReportAdapter_OnViewHolderBinding(RecyclerView.ViewHolder view, int position)
        {
            if (view.ItemViewType == ReportViewType)
            {
                var v = (UIHomeReportViewHolder)view;
                var data = (REPORT_INFO)Controller.ReportList[position];

                // A tap opens the report's checklist, and a long press opens its details.
                v.ItemClickHandler = Controller.PresentReportChecklist;
                v.ItemLongClickHandler = Controller.PresentReportDetail;

                v.TypeText = data.INSPECT_DESCRIPTION ?? "-";
                v.TitleText = data.PORT_DESCRIPTION ?? "-";
                v.DescriptionText = data.AUDITOR_NAME ?? "-";
                v.DateText = data.REC_CREDATE?.ToString("dd/MM/yyyy") ?? "-";

                v.FindingCount = data.FINDINGS_TOTAL;
                // Shows completed over total items; for example, 7 of 20 done shows as 7/20.
                v.ItemCountText = string.Format("{0}/{1}", data.ITEM_COMPLETED_TOTAL, data.ITEM_TOTAL);
                v.Percentage = data.PERCENTAGE;
            }
            else
            {
                var v = (UIHomeReportEventViewHolder)view;
                var data = (REPORT_EVENT_INFO)Controller.ReportList[position];

                // Event cards open the finding detail for the tapped position, with null as the
                // second argument.
                v.ItemClickHandler = (p) => Controller.PresentFindingDetail(p, null);

                v.CategoryText = data.REPORT_TYPE ?? "-";
                v.TitleText = data.TITLE ?? "-";
                v.DescriptionText = data.DESCRIPTION ?? "-";
                v.DateText = data.REC_CREDATE?.ToString("dd/MM/yyyy") ?? "-";
            }
        }

        #endregion
    }
}
