/*
 * Shows the detail screen for one improvement action: a scrolling list of inputs on top and a
 * full-width submit button below it, with an optional delete item in the navigation bar. The
 * screen holds no data of its own. The controller decides the title of the button, whether it is
 * enabled and whether delete exists, and it receives every user action. InitEvent uses the buttons
 * built in InitNavigation and InitLayout, so it must run after both.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content;
using Android.Content.PM;

using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Extension;

using TELNORO.Mobile.Infrastructure.Models;

using TELNORO.Mobile.Inspection;

using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;

using Android.Framework.Core.Application;
using Android.Framework.Core.Attribute;
using Android.Framework.Core.Extension;

using InspectionAndroid.Activities;
using InspectionAndroid.Controllers;
using InspectionAndroid.CustomLayout.ThemeInputCollection;

namespace InspectionAndroid.Activities
{
  [ActivityAttribute(Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden, ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale)]
  public class ImprovementActionDetailActivity : UIBaseNavigationActivity<ImprovementActionDetailController>
  {
    private UITextButton _DeleteNavBtn;

    private LinearLayout _BottomContainer;

    private UIInputRecyclerView _InputRV;

    private UITextButton _SubmitBtn;

    /// <summary>
    /// The hardware back press and the navigation back button both go through Controller.Exit, so
    /// the controller always decides how the screen closes.
    /// </summary>
    public override bool ViewBackPressed()
    {
      this.Controller.Exit();
      return false;
    }

    protected override void BackButton_Click(object sender, System.EventArgs e)
    {
      this.Controller.Exit();
    }

    protected override void InitNavigation()
    {
      this.TitleText = "Improvement Action";
      if (this.Controller.Deletable)
      {
        // The delete button is created only for deletable items, so the field stays null
        // otherwise. InitEvent checks the same flag before it wires the click.
        this._DeleteNavBtn = this.AddRightBarItem("\uF1F8");
      }
    }

    private void InitInputRecyclerView()
    {
      this._InputRV = new UIInputRecyclerView(this.Activity);
      // With match-parent size and a weight of 1, the list takes whatever height the bottom
      // container leaves, so the button stays on screen below it.
      this._InputRV.SetMatchParent<LinearLayout.LayoutParams>();
      this._InputRV.SetLinearWeight(1f);
      this._InputRV.SetDpMarginTop(25);

      this.ContentView.AddView(this._InputRV);
    }


    private void InitBottomContainer()
    {
      this._BottomContainer = new LinearLayout(this.Activity);
      // The label set here is temporary, because InitEvent replaces it from the controller's
      // state.
      this._SubmitBtn = UIThemeButton.ThemeRectangle(this.Activity, "Update");

      this._BottomContainer.SetWidthMatchParentHeightWrapContent();
      this._BottomContainer.SetDpPadding(25, 25);

      this._SubmitBtn.SetWidthMatchParentHeightWrapContent();

      this._BottomContainer.AddView(this._SubmitBtn);
      this.ContentView.AddView(this._BottomContainer);
    }


    protected override void InitLayout()
    {
      this.InitInputRecyclerView();
      this.InitBottomContainer();
    }

    protected override void InitEvent()
    {
      // A new item that is not deletable gets "Create". A new item that is deletable gets
      // "Update", and so does an existing item.
      this._SubmitBtn.Text = this.Controller.IsNewItem && !this.Controller.Deletable ? "Create" : "Update";
      this._SubmitBtn.Enabled = this.Controller.Editable;

      // The list receives its items only when the controller raises this event, and it is replaced
      // in full each time.
      this.Controller.InputCollectionChanged += (s, e) =>
      {
        this._InputRV.Collection = this.Controller.InputCollection;
      };

      if (this.Controller.Deletable)
      {
        this._DeleteNavBtn.Click += (s, e) => this.Controller.Delete();
      }

      this._SubmitBtn.Click += (s, e) => this.Controller.Submit();
    }
  }
}
