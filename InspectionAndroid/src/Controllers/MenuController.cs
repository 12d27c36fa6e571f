/*
 * Backs a menu with three fixed entries and turns a tapped row index into an action. It closes the
 * menu, then either opens the synchronization or settings screen from the activity that presented
 * it, or logs out.
 */
using System.Collections.Generic;

using Android.Content;

using Android.Framework.Core.Attribute;

using Android.Framework.Core.UIKit;

using TELNORO.Mobile.Inspection;

using TELNORO.Style.Android;

using InspectionAndroid.Activities;
using InspectionAndroid.Interfaces;

using Plugin.DeviceInfo.Abstractions;

namespace InspectionAndroid.Controllers
{
  [NavigationAttribute(typeof(MenuActivity), Idiom.Phone, Idiom.Tablet)]
  public class MenuController : RootController
  {
    /// <summary>
    /// The order of these entries must match the index checks in ItemClicked.
    /// </summary>
    public List<Instance> MenuList { get; private set; } = new List<Instance>();

    public MenuController()
    {
      this.MenuList.Add(new Instance("Sync"));
      this.MenuList.Add(new Instance("Settings"));
      this.MenuList.Add(new Instance("Logout"));
    }

    public async void ItemClicked(int position)
    {
      // The presenting activity is captured before the menu finishes, so the next screen can be
      // started from it once the menu is gone.
      var presenting = (IUIActivity)PresentingActivity;

      await IUIActivity.FinishAsync();

      // Index 0 is Sync, 1 is Settings and 2 is Logout. Any other position only closes the menu.
      if (position == 0)
      {
        presenting.StartActivity(new ServerConnectionController(AppSetting.DB_PATH, AppSetting.USER, verify: true, auto_sync: true));
      }
      else if (position == 1)
      {
        presenting.StartActivity(new SettingController(AppSetting.DB_PATH, AppSetting.USER));
      }
      else if (position == 2)
      {
        // If no login controller exists, nothing happens here.
        LoginController?.Logout();
      }
    }

    public class Instance
    {
      public string Title { get; set; }
      public Instance(string title)
      {
        this.Title = title;
      }
    }
  }
}
