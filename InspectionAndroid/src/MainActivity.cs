/*
 * Launcher activity shown with the splash theme: it sets up Xamarin.Essentials, the image loader's
 * cache, the Syncfusion license, platform and root configuration, then hands over to the login
 * controller. The setup steps run in order, one after another, inside ViewCreate. Because
 * NoHistory is set, this activity is not kept on the back stack once the login screen starts.
 * Permission results are passed to Xamarin.Essentials before the base class sees them.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.InputMethodServices;
using Android.OS;
using Android.Runtime;
using Android.Framework.Core.Application;
using Android.Framework.Core.UIKit;
using Android.Util;
using Android.Views;
using FFImageLoading;
using FFImageLoading.Config;
using Syncfusion.SfPdfViewer.Android;
using Java.Lang;
using System.IO;
using Environment = System.Environment;
using File = System.IO.File;
using Uri = Android.Net.Uri;
using TELNORO.Common.Utilities.Service;
using System.Drawing;
using static Javax.Crypto.Cipher;
using InspectionAndroid.Controllers;
using static Android.Icu.Text.Transliterator;
using AndroidX.AppCompat.App;
using static Android.Provider.MediaStore;
using Syncfusion.Licensing;
using TELNORO.Mobile.Inspection;

namespace InspectionAndroid
{
    /// <summary>
    /// The long ConfigurationChanges list means rotation, locale, density, font scale and similar
    /// changes are delivered to the running activity instead of recreating it.
    /// </summary>
    [Activity(
        Label = "@string/app_name",
        Icon = "@drawable/app_icon",
        Theme = "@style/ThemeSplash",
        MainLauncher = true,
        NoHistory = true,
        ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale)]
    public class MainActivity : UIActivity
    {
        /// <summary>
        /// The body is empty, so any view passed in is never attached to this activity.
        /// </summary>
        public override void SetContentView(View view)
        {
        }
        public override void ViewCreate(Bundle bundle)
        {
            // Xamarin.Essentials is initialized with this activity first, so its APIs and the
            // permission forwarding below have an activity to work with.
            Xamarin.Essentials.Platform.Init(this, bundle);

            // Cached images stay on disk for 30 days, and every verbose logging channel of the
            // loader is off.
            FFImageLoading.Config.Configuration config = new FFImageLoading.Config.Configuration
            {
                DiskCacheDuration = TimeSpan.FromDays(30),
                VerboseLogging = false,
                VerbosePerformanceLogging = false,
                VerboseMemoryCacheLogging = false,
                VerboseLoadingCancelledLogging = false,
            };
            ImageService.Instance.Initialize(config);
            // The license is registered before any Syncfusion control is built, such as the PDF
            // viewer in MediaDecoder.PdfToImageAsync.
            SyncfusionLicenseProvider.RegisterLicense(AppSetting.SYNCFUSION_LICENSE);
            Platform.Environment.Android.PlatformInitiator.Init();

            RootController.ApplyConfiguration();

            Intent i = new Intent();
            i.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);

            // Sets the entry and exit animations for the switch to the login screen.
            OverridePendingTransition(Resource.Animation.EntryAnimation, Resource.Animation.ExitAnimation);
            StartActivity(new LoginController());
        }
        public override void OnRequestPermissionsResult(int request_code, string[] permissions, [GeneratedEnum] Permission[] grant_results)
        {
            // Forwarded to Xamarin.Essentials first, so permission requests it made can complete,
            // and then to the base class.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(request_code, permissions, grant_results);
            base.OnRequestPermissionsResult(request_code, permissions, grant_results);
        }
    }
}
