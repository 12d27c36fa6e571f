/*
 * Gives the app-level controller and static helpers for files, the camera and startup settings.
 * ViewFileAsync writes bytes to a temporary file and returns a view intent whose content URI comes
 * from the FileProvider. GetFilePathAsync turns a URI into a local path, copying the content into
 * a new cache folder on Android 11 and later. CameraAsync asks for camera permission before taking
 * a photo. ApplyConfiguration fills the shared AppSetting fields, including the device id from
 * SetDeviceId, and calls the shared Configuration.ApplyConfiguration last, after those values are
 * set.
 */
using Android.Content;
using Android.OS;
using Android.Widget;
using AndroidX.Core.Content;
using Android.Framework.Core.Extension;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Inspection;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace InspectionAndroid
{
    public class RootController : ApplicationController
    {
        public static Controllers.LoginController LoginController { get; set; }

        /// <summary>
        /// Creates the progress indicator dialog for this controller's activity.
        /// </summary>
        protected override void ViewCreate(Bundle bundle)
        {
            TELNOROIndicator = new UIProgressIndicatorDialog(UIActivity);
        }

        public static async Task<Android.Content.Intent> ViewFileAsync(Context context, string display_file_name, string mime_type, byte[] file_bytes)
        {
            // The file is named after display_file_name in TEMP_DIRECTORY, so a later call with
            // the same name replaces the earlier file.
            string path = UtilUri.PathCombine(AppSetting.TEMP_DIRECTORY, new string[] { display_file_name });
            System.IO.File.Delete(path);
            await System.IO.File.WriteAllBytesAsync(path, file_bytes);

            Java.IO.File file = new Java.IO.File(path);
            // GetUriForFile throws if the file's directory is not among the paths configured for
            // this provider authority.
            Android.Net.Uri uri = FileProvider.GetUriForFile(context, AppInformation.FileProviderAuthorityId, file);
            Intent intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(uri, mime_type);
            // Without the read grant, the receiving viewer app cannot open the content URI;
            // SetFlags also replaces any flags already on the intent.
            intent.SetFlags(ActivityFlags.GrantReadUriPermission);
            return intent;
        }

        /// <summary>
        /// A cancelled pick gives an empty array, never null, so callers can check Length without a
        /// null test.
        /// </summary>
        public static async Task<Xamarin.Essentials.FileResult[]> GetFileContentAsync(Android.Framework.Core.UIKit.IUIActivity activity, string type, bool multiple_selection = false)
        {
            if (multiple_selection)
            {
                var file_results = await Xamarin.Essentials.FilePicker.PickMultipleAsync();
                return file_results != null ? file_results.ToArray() : System.Array.Empty<Xamarin.Essentials.FileResult>();
            }
            else
            {
                var file_result = await Xamarin.Essentials.FilePicker.PickAsync();
                return file_result != null ? new Xamarin.Essentials.FileResult[] { file_result } : System.Array.Empty<Xamarin.Essentials.FileResult>();
            }
        }

        /// <summary>
        /// Runs on a worker thread. Below Android 11 it returns the resolved path as it is. From
        /// Android 11 on, it copies the content into a new uppercase-GUID folder, so same-named
        /// files never collide, and it returns the path of that copy.
        /// </summary>
        public static Task<string> GetFilePathAsync(Context context, Android.Net.Uri uri)
        {
            return Task.Run(() =>
            {
                string path = Android.Framework.Core.Application.UriParse.GetPath(context, uri);
                string path_file_name = System.IO.Path.GetFileName(path);
                if (Build.VERSION.SdkInt >= BuildVersionCodes.R)
                {
                    string temp_directory = System.IO.Path.Combine(AppSetting.TEMP_DOCUMENT_CACHE_DIRECTORY, Guid.NewGuid().ToString().ToUpper());
                    Directory.CreateDirectory(temp_directory);
                    path = System.IO.Path.Combine(temp_directory, path_file_name);
                    using (Android.OS.ParcelFileDescriptor pfd = context.ContentResolver.OpenFileDescriptor(uri, "r"))
                    {
                        using (Java.IO.FileDescriptor fileDescriptor = pfd.FileDescriptor)
                        {
                            using (Java.IO.FileInputStream fileInputStream = new Java.IO.FileInputStream(fileDescriptor))
                            {
                                using (FileStream fileStream = System.IO.File.Create(path))
                                {
                                    int bytesRead = 0;
                                    // With this 1,000,000-byte buffer, a 2,500,000-byte file is
                                    // copied in reads of 1,000,000, 1,000,000 and 500,000 bytes;
                                    // the loop stops when Read reports no more bytes.
                                    byte[] b = new byte[1000000];
                                    while ((bytesRead = fileInputStream.Read(b, 0, b.Length)) > 0)
                                    {
                                        fileStream.Write(b, 0, bytesRead);
                                    }
                                }
                            }
                        }
                    }
                }
                return path;
            });
        }

        /// <summary>
        /// Returns a file URI for the new photo. It returns null when the user cancels the capture,
        /// or when permission is denied, which also shows a toast. The photo is not saved to the
        /// album and is rotated to match its orientation.
        /// </summary>
        public static async Task<Android.Net.Uri> CameraAsync(Android.Framework.Core.UIKit.IUIActivity activity)
        {
            var permissions = await activity.RequestPermissionsAsync(new string[] { Android.Manifest.Permission.Camera });
            if (permissions.IsAllPermissionsGranted())
            {
                var media = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions() { SaveToAlbum = false, RotateImage = true });
                if (media != null)
                {
                    return Android.Net.Uri.FromFile(new Java.IO.File(media.Path));
                }
            }
            else 
            {
                Toast.MakeText(activity.Activity, "Access Denied", ToastLength.Short).Show();
            }
            return null;
        }

        public static void ApplyConfiguration()
        {
            UIProgressIndicatorDialog.LogoImageResourceId = 2131165273;
            UIAudioRecorderDialog.MinDuration = 2;
            UIAudioRecorderDialog.MaxDuration = 300;
            DocumentManager.HashCodeEnabled = true;
            AppSetting.ROOT_DIRECTORY = (string)Platform.Environment.Android.PlatformInitiator.Instance.Information.DocumentDirectory;
            AppSetting.APP_VERSION = Platform.Environment.Android.PlatformInitiator.Instance.Information.AppVersion;
            AppSetting.USER_DEFAULT = Platform.Environment.Android.PlatformInitiator.Instance.UserDefault;

            AppSetting.MEDIA_DECODER = new MediaDecoder();
            // SetDeviceId reads USER_DEFAULT, so it has to follow the assignment above.
            SetDeviceId();
            TELNORO.Mobile.Inspection.Configuration.ApplyConfiguration();
        }

        /// <summary>
        /// Makes a GUID only when none is stored, then keeps it, so later launches reuse the same
        /// DEVICE_ID while the stored value lasts.
        /// </summary>
        public static void SetDeviceId()
        {
            if (AppSetting.USER_DEFAULT.GetString("DEVICE_ID") == null)
            {
                AppSetting.USER_DEFAULT.SetString("DEVICE_ID", Guid.NewGuid().ToString());
            }
            AppSetting.DEVICE_ID = AppSetting.USER_DEFAULT.GetString("DEVICE_ID");
        }
    }

    public abstract class RootController<TIActivity> : RootController where TIActivity : class
    {
        /// <summary>
        /// The as cast gives null when the current Activity is not a TIActivity.
        /// </summary>
        public TIActivity IActivity { get { return Activity as TIActivity; } }
    }
}
