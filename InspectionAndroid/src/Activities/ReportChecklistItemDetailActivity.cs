/*
 * A detail screen for one checklist item of a report. From top to bottom it stacks a navigation
 * label with an Info button, a weighted input list, an Update/Create button and a strip of
 * Previous/Next and quick-category buttons. The controller owns all state. The view sets the input
 * list whenever InputCollectionChanged fires and calls Reset to sync button states and labels.
 * Every button forwards straight to a controller method. InitEvent first disables the navigation
 * and category buttons and hides Info, so they stay that way until Reset runs.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Inspection;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using GifImageView = Refractored.Controls.GifImageView;
using InspectionAndroid.Controllers;
using InspectionAndroid.CustomLayout;
using InspectionAndroid.CustomLayout.ThemeInputCollection;
using InspectionAndroid.Interfaces;

using AndroidX.RecyclerView.Widget;
using static TELNORO.Mobile.Infrastructure.Utilities;

namespace InspectionAndroid.Activities
{
    [Activity(
                Theme = "@style/AppTheme",
                ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize,
                WindowSoftInputMode = SoftInput.StateAlwaysVisible | SoftInput.AdjustResize
             )]
    public class ReportChecklistItemDetailActivity : UIBaseNavigationActivity<ReportChecklistItemDetailController>, IReset
    {
        LinearLayout _BottomContainer;
        LinearLayout _ActionContainer;

        UITextLabel _NavLabel;
        UITextButton _InfoBtn;
        UITextButton _UpdateBtn;
        UITextButton _PreviousBtn;
        UITextButton _CompBtn;
        UITextButton _NABtn;
        UITextButton _NSBtn;
        UITextButton _NextBtn;
        UIInputRecyclerView _InputRV;

        GradientDrawable _InfoBtnDrawable;

        /// <summary>
        /// The hardware back key and the toolbar back button both go through Controller.Exit, so
        /// leaving the screen is always handled by the controller.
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

        /// <summary>
        /// Run after the controller moves to an item. It sets the position label and enables
        /// Previous, Next and the quick-category buttons from controller flags. The quick-category
        /// buttons share one flag. The Info button's fill is also recoloured here, which replaces
        /// the warning colour it was created with.
        /// </summary>
        public void Reset()
        {
            _NavLabel.Text = Controller.Navigation;
            _PreviousBtn.Enabled = Controller.HasPrevious;
            _NextBtn.Enabled = Controller.HasNext;
            _CompBtn.Enabled = _NABtn.Enabled = _NSBtn.Enabled = Controller.HasQuickAction;
            // Gone rather than Invisible, so for a loose item the label's weight of 1 lets it take
            // the freed width.
            _InfoBtn.Visibility = Controller.IsLooseItem ? ViewStates.Gone : ViewStates.Visible;
            _InfoBtnDrawable.SetColor(Controller.IsMajor ? UITheme.Color.Danger : UITheme.Color.Theme);
        }

        protected override void InitNavigation()
        {
            TitleText = AppSetting.VESSEL.VESSEL_NAME;
            SubtitleText = Controller.Report.TITLE;
        }

        /// <summary>
        /// A horizontal row in which the label, with a weight of 1, takes all width that the
        /// wrap-content Info button does not use.
        /// </summary>
        private void InitTopContainer()
        {
            LinearLayout _TopContainer = new LinearLayout(Activity);
            _NavLabel = new UITextLabel(Activity);
            // The out parameter returns the button's background drawable, which Reset keeps so it
            // can change the colour later.
            _InfoBtn = UIThemeButton.RectangleSmall(Activity, "Info", Color.White, UITheme.Color.Warning, out _InfoBtnDrawable);

            _TopContainer.SetWidthMatchParentHeightWrapContent();
            _TopContainer.SetDpPadding(25, 25);
            _NavLabel.SetWidthMatchParentHeightWrapContent<LinearLayout.LayoutParams>();
            _NavLabel.SetLinearWeight(1);
            _NavLabel.FontDefault(14);
            _NavLabel.SetSingleLine(true);
            _NavLabel.SetTextColor(UITheme.Color.Theme);
            _InfoBtn.SetWrapContent();
            _InfoBtn.SetDpMarginLeft(10);

            _TopContainer.AddView(_NavLabel, _InfoBtn);
            ContentView.AddView(_TopContainer);
        }

        /// <summary>
        /// A weight of 1 makes the input list take whatever vertical space the top, bottom and
        /// action containers leave over.
        /// </summary>
        private void InitInputRecyclerView()
        {
            _InputRV = new UIInputRecyclerView(Activity);

            _InputRV.SetMatchParent<LinearLayout.LayoutParams>();
            _InputRV.SetLinearWeight(1);
            ContentView.AddView(_InputRV);
        }

        private void InitBottomContainer()
        {
            _BottomContainer = new LinearLayout(Activity);
            _UpdateBtn = UIThemeButton.ThemeRectangle(Activity, "Update");

            _BottomContainer.SetWidthMatchParentHeightWrapContent();
            _BottomContainer.SetDpPadding(25, 25);
            _UpdateBtn.SetWidthMatchParentHeightWrapContent();
            _BottomContainer.AddView(_UpdateBtn);
            ContentView.AddView(_BottomContainer);
        }

        /// <summary>
        /// The category buttons sit in a horizontal scroll view with FillViewport on. When they
        /// fit, the wrapper fills the width and centres them; when they do not, the strip scrolls
        /// between the fixed Previous and Next buttons.
        /// </summary>
        private void InitActionContainer()
        {
            HorizontalScrollView _CategoryContainer = new HorizontalScrollView(Activity);
            LinearLayout _CategoryWrapper = new LinearLayout(Activity);

            _PreviousBtn = UIThemeButton.TransparentThemeLightOvalIcon(Activity, "\uf137");
            _NextBtn = UIThemeButton.TransparentThemeLightOvalIcon(Activity, "\uf138");
            // Each colour from CategoryColors sits one slot above the index the same button passes
            // to ApplyCategoryIndex: 1 for 0, 2 for 1 and 6 for 5.
            _CompBtn = UIThemeButton.RectangleMedium(Activity, "Compliance", Color.White, ReportChecklistController.CategoryColors[1]);
            _NABtn = UIThemeButton.RectangleMedium(Activity, "N/A", ReportChecklistController.CategoryColors[2], Color.Rgb(215, 215, 215));
            _NSBtn = UIThemeButton.RectangleMedium(Activity, "N/S", ReportChecklistController.CategoryColors[6], Color.Rgb(215, 215, 215));
            _ActionContainer = new LinearLayout(Activity);

            _ActionContainer.SetWidthMatchParentHeightWrapContent();
            _ActionContainer.SetGravity(GravityFlags.CenterVertical);
            _ActionContainer.SetDpPaddingY(5);
            _ActionContainer.SetBackgroundColor(Color.Rgb(235, 242, 250));

            _CategoryContainer.SetMatchParent<LinearLayout.LayoutParams>();
            _CategoryContainer.SetLinearWeight(1);
            _CategoryContainer.HorizontalScrollBarEnabled = false;
            _CategoryContainer.FillViewport = true;

            _CategoryWrapper.SetMatchParent();
            _CategoryWrapper.SetDpPaddingX(25);
            _CategoryWrapper.SetGravity(GravityFlags.Center);
            _CompBtn.SetSingleLine(true);
            _NABtn.SetWrapContent();
            // The gap between buttons is the wrapper's left padding, read back in pixels after
            // SetDpPaddingX, so the inner spacing matches the edge spacing.
            _NABtn.SetMarginLeft(_CategoryWrapper.PaddingLeft);
            _NABtn.SetSingleLine(true);
            _NSBtn.SetWrapContent();
            _NSBtn.SetMarginLeft(_CategoryWrapper.PaddingLeft);
            _NSBtn.SetSingleLine(true);

            _CategoryWrapper.AddView(_CompBtn, _NABtn, _NSBtn);
            _CategoryContainer.AddView(_CategoryWrapper);
            _ActionContainer.AddView(_PreviousBtn, _CategoryContainer, _NextBtn);
            ContentView.AddView(_ActionContainer);
        }

        /// <summary>
        /// Views are added to ContentView in call order, which is also their order on screen, so
        /// the action strip ends up below the Update button.
        /// </summary>
        protected override void InitLayout()
        {
            InitTopContainer();
            InitInputRecyclerView();
            InitBottomContainer();
            InitActionContainer();
        }

        protected override void InitEvent()
        {
            _InfoBtn.Visibility = ViewStates.Gone;
            _PreviousBtn.Enabled = _NextBtn.Enabled = _CompBtn.Enabled = _NABtn.Enabled = _NSBtn.Enabled = false;
            // A new item has no neighbours and no quick category, so the whole action strip is
            // removed.
            _ActionContainer.Visibility = Controller.IsNewItem ? ViewStates.Gone : ViewStates.Visible;
            _UpdateBtn.Enabled = Controller.GroupEditable;
            _UpdateBtn.Text = Controller.IsNewItem ? "Create" : "Update";

            // The input list only shows a collection once the controller raises this event. Until
            // then it has nothing assigned from here.
            Controller.InputCollectionChanged += (s, e) => _InputRV.Collection = Controller.InputCollection;

            _PreviousBtn.Click += (s, e) => Controller.Previous();
            _NextBtn.Click += (s, e) => Controller.Next();
            // The three category buttons pass the indices 0, 1 and 5 to the controller.
            _CompBtn.Click += (s, e) => Controller.ApplyCategoryIndex(0);
            _NABtn.Click += (s, e) => Controller.ApplyCategoryIndex(1);
            _NSBtn.Click += (s, e) => Controller.ApplyCategoryIndex(5);
            _InfoBtn.Click += (s, e) => Controller.PushChecklistItemInfo();
            _UpdateBtn.Click += (s, e) => Controller.Submit();
        }
    }
}
