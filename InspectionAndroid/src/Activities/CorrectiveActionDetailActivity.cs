/*
 * Shows one corrective action as an editable list of inputs, with a submit button below it and,
 * when allowed, a delete item in the navigation bar. The controller owns all data and actions. The
 * activity only shows the controller's InputCollection and forwards back, delete and submit to it.
 * InitEvent reads _DeleteNavBtn, created in InitNavigation, and _SubmitBtn, created in InitLayout,
 * so both must run before it.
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
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using InspectionAndroid.Controllers;
using InspectionAndroid.CustomLayout.ThemeInputCollection;
using InspectionAndroid.Interfaces;

namespace InspectionAndroid.Activities
{
    [Activity(Theme = "@style/AppTheme", ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale, WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan)]
    public class CorrectiveActionDetailActivity : UIBaseNavigationActivity<CorrectiveActionDetailController>
    {
        /// <summary>
        /// Created only when Controller.Deletable is true; otherwise it stays null, so every use
        /// must be guarded by the same flag.
        /// </summary>
        private UITextButton _DeleteNavBtn;
        private UITextButton _SubmitBtn;
        private LinearLayout _BottomContainer;
        private UIInputRecyclerView _InputRV;

        /// <summary>
        /// The system back key and the navigation back button both end in Controller.Exit, so
        /// leaving the screen is handled in one place.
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
            TitleText = "Corrective Action";
            if (Controller.Deletable)
            {
                _DeleteNavBtn = AddRightBarItem("\uF1F8");
            }
        }

        private void InitInputRecyclerView()
        {
            _InputRV = new UIInputRecyclerView(Activity);
            _InputRV.SetMatchParent<LinearLayout.LayoutParams>();
            // Weight 1 lets the list fill whatever height the bottom button container leaves free.
            _InputRV.SetLinearWeight(1f);
            // Only this screen has no title label above the list, so the list takes its own top
            // gap.
            _InputRV.SetDpMarginTop(25);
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

        protected override void InitLayout()
        {
            InitInputRecyclerView();
            InitBottomContainer();
        }

        protected override void InitEvent()
        {
            // Shows "Create" only for a new item that cannot be deleted; a new but deletable item
            // still reads "Update". This replaces the placeholder text given in
            // InitBottomContainer.
            _SubmitBtn.Text = Controller.IsNewItem && !Controller.Deletable ? "Create" : "Update";
            _SubmitBtn.Enabled = Controller.Editable;
            // The list is replaced each time the controller raises the event, so it stays empty
            // until the first raise.
            Controller.InputCollectionChanged += (s, e) => { _InputRV.Collection = Controller.InputCollection; };
            // Must match the check in InitNavigation, since _DeleteNavBtn exists only when
            // Deletable was true there.
            if (Controller.Deletable)
            {
                _DeleteNavBtn.Click += (s, e) => { Controller.Delete(); };
            }
            _SubmitBtn.Click += (s, e) => { Controller.Submit(); };
        }
    }
}
