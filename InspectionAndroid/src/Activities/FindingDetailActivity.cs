/*
 * Shows one finding as an editable list of inputs under a title label, with a submit button below
 * and, when allowed, a delete item in the navigation bar. The controller owns the data and
 * actions, and it sets ReportTitle through IFindingDetailActivity. The activity shows the
 * controller's InputCollection and forwards back, delete and submit. InitNavigation must run
 * before InitEvent because _DeleteNavBtn is created there. InitLayout must also run first, and
 * before any ReportTitle assignment, because the views used by both come from it.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Framework.Core.Extension;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using TELNORO.Mobile.Inspection;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using InspectionAndroid.Controllers;
using InspectionAndroid.CustomLayout.ThemeInputCollection;
using InspectionAndroid.Interfaces;

namespace InspectionAndroid.Activities
{
    [Activity(Theme = "@style/AppTheme", ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale, WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan)]
    public class FindingDetailActivity : UIBaseNavigationActivity<FindingDetailController>, IFindingDetailActivity
    {
        /// <summary>
        /// Null unless Controller.Deletable was true in InitNavigation.
        /// </summary>
        private UITextButton _DeleteNavBtn;
        private LinearLayout _BottomContainer;
        private UITextLabel _TitleLabel;
        private UITextButton _SubmitBtn;
        private UIInputRecyclerView _InputRV;

        /// <summary>
        /// Reads and writes go straight to the label, so the property can be used only after
        /// InitTopContainer has created it.
        /// </summary>
        public string ReportTitle
        {
            get { return _TitleLabel.Text; }
            set
            {
                // With no title, the label is hidden and the list takes a top margin equal to the
                // label's top padding, so the gap under the navigation bar stays the same. With a
                // title, the label's own padding supplies that gap, so the margin is 0.
                _InputRV.SetMarginTop(value == null ? _TitleLabel.PaddingTop : 0);
                _TitleLabel.Visibility = value == null ? ViewStates.Gone : ViewStates.Visible;
                _TitleLabel.Text = value;
            }
        }

        /// <summary>
        /// System back and the navigation back button both go through Controller.Exit.
        /// </summary>
        public override bool ViewBackPressed()
        {
            Controller.Exit();
            return false;
        }

        protected override void BackButton_Click(object sender, EventArgs e)
        {
            Controller.Exit();
        }

        protected override void InitNavigation()
        {
            TitleText = AppSetting.VESSEL.VESSEL_NAME;
            SubtitleText = "Finding Details";
            if (Controller.Deletable)
            {
                _DeleteNavBtn = AddRightBarItem("\uF1F8");
            }
        }

        private void InitTopContainer()
        {
            _TitleLabel = new UITextLabel(Activity);
            _TitleLabel.SetWidthMatchParentHeightWrapContent();
            // This padding is also the spacing the list borrows when the title is hidden.
            _TitleLabel.SetDpPadding(25, 25);
            _TitleLabel.FontDefault(14);
            // One line with an ellipsis at the end keeps a long title from pushing the list down.
            _TitleLabel.SetSingleLine();
            _TitleLabel.SetTextColor(UITheme.Color.Theme);
            _TitleLabel.Gravity = GravityFlags.Center;
            _TitleLabel.Ellipsize = TextUtils.TruncateAt.End;
            ContentView.AddView(_TitleLabel);
        }

        private void InitInputRecyclerView()
        {
            _InputRV = new UIInputRecyclerView(Activity);
            _InputRV.SetMatchParent<LinearLayout.LayoutParams>();
            // Weight 1 gives the list the height left between the title label and the button
            // container.
            _InputRV.SetLinearWeight(1f);
            ContentView.AddView(_InputRV);
        }

        private void InitBottomContainer()
        {
            _BottomContainer = new LinearLayout(Activity);
            _SubmitBtn = UIThemeButton.ThemeRectangle(Activity, "Update");
            _BottomContainer.SetWidthMatchParentHeightWrapContent();
            _BottomContainer.SetDpPadding(25, 25);
            _SubmitBtn.SetWidthMatchParentHeightWrapContent();
            _BottomContainer.AddView(_SubmitBtn);
            ContentView.AddView(_BottomContainer);
        }

        /// <summary>
        /// The order of these calls is the top-to-bottom order of the views in ContentView.
        /// </summary>
        protected override void InitLayout()
        {
            InitTopContainer();
            InitInputRecyclerView();
            InitBottomContainer();
        }

        protected override void InitEvent()
        {
            // "Create" for a new finding, otherwise "Update"; unlike the corrective action screen,
            // Deletable plays no part.
            _SubmitBtn.Text = Controller.IsNewReport ? "Create" : "Update";
            // A finding that cannot be edited keeps the button visible but disabled.
            _SubmitBtn.Enabled = Controller.Editable;
            // The controller pushes changes and the list is reassigned in full each time.
            Controller.InputCollectionChanged += (s, e) => { _InputRV.Collection = Controller.InputCollection; };
            // Must match the check in InitNavigation, or _DeleteNavBtn would be null here.
            if (Controller.Deletable)
            {
                _DeleteNavBtn.Click += (s, e) => { Controller.Delete(); };
            }
            _SubmitBtn.Click += (s, e) => { Controller.Submit(); };
        }
    }
}
