/*
 * A UINavigationActivity variant that removes its navigation bar when its view is created, with
 * its own factory method.
 */
using Android.App;
using Android.Framework.Core.Application;
using Android.Framework.Core.UIKit;
using Android.Framework.Core.Extension;
using Android.Content.PM;
using Android.Views;
using Android.OS;

namespace TELNORO.Style.Android.UIKit
{
    /// <summary>
    /// Listing these configuration changes makes Android deliver them to the running activity
    /// instead of recreating it; the soft keyboard starts hidden and the window pans to keep the
    /// focused field visible.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden, ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale)]
    public class UIThemeNavigationActivity : UINavigationActivity
    {
        public override void ViewCreate(Bundle bundle)
        {
            // Only removes the bar; nothing else is set up here.
            base.NavigationBarView.RemoveFromSuperview();
        }

        /// <summary>
        /// Hides the base factory with new, so calling it on this type builds a
        /// UIThemeNavigationActivity around the given controllers.
        /// </summary>
        new public static AppController Instantiate(params AppController[] controllers)
        {
            return UINavigationActivity.InstantiateControllers<UIThemeNavigationActivity>(controllers);
        }
    }
}
