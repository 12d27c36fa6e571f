/*
 * Shows one audit or inspection report as an editable list of inputs under a title label, with a
 * submit button below and, when allowed, a delete item in the navigation bar. The controller owns
 * the data and actions and sets ReportTitle through IReportDetailActivity. The activity shows the
 * controller's InputCollection and forwards back, delete and submit to it. InitNavigation and
 * InitLayout must both run before InitEvent, because that method uses the delete and submit
 * buttons they create.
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
    public class ReportDetailActivity : UIBaseNavigationActivity<ReportDetailController>, IReportDetailActivity
    {
        /// <summary>
        /// Assigned only when Controller.Deletable holds in InitNavigation; otherwise null.
        /// </summary>
        private UITextButton _DeleteNavBtn;
        private LinearLayout _BottomContainer;
        private UITextLabel _TitleLabel;
        private UITextButton _SubmitBtn;
        private UIInputRecyclerView _InputRV;

        /// <summary>
        /// Sets only the text: the label stays visible, so a null title leaves an empty padded
        /// strip above the list. Needs InitTopContainer to have run first.
        /// </summary>
        public string ReportTitle
        {
            get { return _TitleLabel.Text; }
            set
            {
                _TitleLabel.Text = value;
            }
        }

        /// <summary>
        /// Back key and navigation back button share Controller.Exit, so exit behaviour is defined
        /// once.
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
            // The vessel name is read once, when the navigation bar is built.
            TitleText = AppSetting.VESSEL.VESSEL_NAME;
            SubtitleText = "Audit/Inspection Details";
            if (Controller.Deletable)
            {
                _DeleteNavBtn = AddRightBarItem("\uF1F8");
            }
        }

        private void InitTopContainer()
        {
            _TitleLabel = new UITextLabel(Activity);
            _TitleLabel.SetWidthMatchParentHeightWrapContent();
            _TitleLabel.SetDpPadding(25, 25);
            _TitleLabel.FontDefault(14);
            _TitleLabel.SetSingleLine();
            // One ellipsized, centred line in the theme colour, matching the finding detail title.
            _TitleLabel.SetTextColor(UITheme.Color.Theme);
            _TitleLabel.Gravity = GravityFlags.Center;
            _TitleLabel.Ellipsize = TextUtils.TruncateAt.End;
            ContentView.AddView(_TitleLabel);
        }

        private void InitInputRecyclerView()
        {
            _InputRV = new UIInputRecyclerView(Activity);
            _InputRV.SetMatchParent<LinearLayout.LayoutParams>();
            // Weight 1 lets the list take the height between the title label and the bottom button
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
        /// Call order sets the vertical order of the title, list and button in ContentView.
        /// </summary>
        protected override void InitLayout()
        {
            InitTopContainer();
            InitInputRecyclerView();
            InitBottomContainer();
        }

        protected override void InitEvent()
        {
            // "Create" for a new report and "Update" otherwise; the placeholder text from
            // InitBottomContainer is replaced here.
            _SubmitBtn.Text = Controller.IsNewReport ? "Create" : "Update";
            // Non-editable reports keep the button on screen but disabled.
            _SubmitBtn.Enabled = Controller.Editable;
            // The list shows nothing until the controller first raises the event, and it is
            // reassigned in full on every raise.
            Controller.InputCollectionChanged += (s, e) => { _InputRV.Collection = Controller.InputCollection; };
            // Repeats the check from InitNavigation so the null _DeleteNavBtn is never touched.
            if (Controller.Deletable)
            {
                _DeleteNavBtn.Click += (s, e) => { Controller.Delete(); };
            }
            _SubmitBtn.Click += (s, e) => { Controller.Submit(); };
        }
    }
}
