/*
 * Holds the app's error reporting and a few static helpers. ConEx routes controller errors: a
 * TELNOROException shows a plain alert, and any other exception shows a detailed alert. That
 * alert's buttons run ExToDictionary, serialize the result to indented JSON, and either open it in
 * TextPreviewController or copy it to the static Clipboard. ViewEx reports view errors as a short
 * toast. The other helpers build a file-view intent, test strings for a case-insensitive match and
 * wrap controllers in tab or navigation containers.
 */
namespace TELNORO.Style.Android
{
    // System
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    // Android
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Framework.Core.Application;
    using global::Android.Framework.Core.UIKit;
    using global::Android.OS;
    using global::Android.Widget;
    // Package
    using AndroidX.Core.Content;
    using TELNORO.Common.Utilities.Exception;
    using TELNORO.Common.Utilities.Service;
    using TELNORO.Style.Android.UIKit;
    using Newtonsoft.Json;

    public class ApplicationController : AppController
    {
        /// <summary>
        /// Resolved once from the application context when the type is first used, so it does not
        /// depend on any one activity.
        /// </summary>
        public static readonly ClipboardManager Clipboard = (ClipboardManager) global::Android.App.Application
            .Context.GetSystemService(Context.ClipboardService);

        public static ExceptionHandler ConEx { get; set; } = new ExceptionHandler(new Action<Exception, Activity, MethodBase>(Controller_CatchHandler));
        public static ExceptionHandler ViewEx { get; set; } = new ExceptionHandler(new Action<Exception, Activity, MethodBase>(View_CatchHandler));

        public UIProgressIndicatorDialog TELNOROIndicator { get; protected set; }

        protected override void ViewCreate(Bundle bundle)
        {
            // Stays null until ViewCreate runs, so it must not be used before then.
            this.TELNOROIndicator = new UIProgressIndicatorDialog(this.UIActivity);
        }

        public static void Controller_CatchHandler(Exception ex, Activity activity, MethodBase method_base)
        {
            // Throws InvalidCastException if the activity passed in is not a UIActivity.
            Context context = ((UIActivity)(object)activity).Activity;
            // A TELNOROException gets a plain alert with its message only, while any other exception
            // gets the detailed alert.
            if (ex is TELNOROException)
            {
                UIAlertDialog.ShowAlert(context, null, ex.Message);
                return;
            }

            ShowExceptionAlert(context, ex);
        }


        public static void View_CatchHandler(Exception ex, Activity activity, MethodBase method_base)
        {
            Toast.MakeText(activity, ex.Message, ToastLength.Short).Show();
        }

        public static Dictionary<string, object> ExToDictionary(Exception ex)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore
            };

            // Round-trips the exception through JSON to get its public members as a dictionary,
            // and ignores reference loops so cyclic object graphs do not stop serialization.
            Dictionary<string, object> data = JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(ex, settings));

            // Because ClassName is set here first and is left out of the serialized data below, it
            // always holds the runtime type's full name and never clashes with a duplicate key.
            dict["ClassName"] = ex.GetType().FullName;

            if (data.ContainsKey("StackTrace"))
            {
                // Turns the trace text into an array of frames. For example, "  at A.B () \n  at
                // C.D ()" loses each "  at " and splits on " \n" into "A.B ()" and "C.D ()". A
                // null trace stays null.
                data["StackTrace"] = data["StackTrace"]?.ToString()?.Replace("  at ", "")?.Split(new string[] { " \n" }, StringSplitOptions.RemoveEmptyEntries);
            }

            if (data.ContainsKey("StackTraceString"))
            {
                data["StackTraceString"] = data["StackTraceString"]?.ToString()?.Replace("  at ", "")?.Split(new string[] { " \n" }, StringSplitOptions.RemoveEmptyEntries);
            }

            dict = dict.Concat(data.Where(x => x.Key != "ClassName")).ToDictionary(x => x.Key, x1 => x1.Value);

            return dict;
        }

        public static void ShowExceptionAlert(Context context, Exception ex)
        {
            AlertDialog.Builder alertBuilder = new AlertDialog.Builder(context, 16974393);
            alertBuilder.SetTitle(ex.GetType().FullName);
            alertBuilder.SetMessage(ex.Message);
            alertBuilder.SetPositiveButton("OK", (EventHandler<DialogClickEventArgs>)null);

            alertBuilder.SetNegativeButton("View Details", (EventHandler<DialogClickEventArgs>)null);
            alertBuilder.SetNeutralButton("Copy Details", (EventHandler<DialogClickEventArgs>)null);

            var alert = alertBuilder.Create();
            alert.Show();

            // Buttons only exist after Show, so the handlers are attached here rather than on the
            // builder.
            alert.GetButton((int)DialogButtonType.Negative).SetOnClickListener(null);
            alert.GetButton((int)DialogButtonType.Negative).Click += (s, e) =>
            {
                // Runs inside ViewEx, so a failure to open the preview shows as a toast instead of
                // escaping the click handler.
                ViewEx.Exception(() =>
                {
                    ((IUIActivity)context).StartActivity<TextPreviewController>(JsonConvert.SerializeObject(ApplicationController.ExToDictionary(ex), Formatting.Indented));
                }, context, MethodBase.GetCurrentMethod());
            };

            alert.GetButton((int)DialogButtonType.Neutral).SetOnClickListener(null);
            alert.GetButton((int)DialogButtonType.Neutral).Click += (s, e) =>
            {
                Clipboard.Text = JsonConvert.SerializeObject(ApplicationController.ExToDictionary(ex), Formatting.Indented);
                Toast.MakeText(context, "Clipboard Copied", ToastLength.Short).Show();
            };
        }

        public static Intent ViewFile(Context context, string path, string mime_type)
        {
            // Builds a content URI through the app's FileProvider authority. The path must lie
            // inside a location that provider exposes.
            var uri = FileProvider.GetUriForFile(context, AppInformation.FileProviderAuthorityId,
                new Java.IO.File(path)
            );

            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(uri, mime_type);
            // Lets the receiving app read the URI. The intent is only returned, and the caller
            // must start it.
            intent.SetFlags(ActivityFlags.GrantReadUriPermission);

            return intent;
        }

        public static bool HasTextContain(string text, params string[] texts)
        {
            // Returns true if any entry contains text, ignoring case. Null entries count as no
            // match, and an empty list returns false. For example, HasTextContain("ab", "xAB",
            // null) is true.
            return texts.Any(x => x?.Contains(text, StringComparison.OrdinalIgnoreCase) ?? false);
        }

        public static AppController GetTabController(params AppController[] controllers)
        {
            return UIThemeTabBarActivity.Instantiate(controllers);
        }

        public static AppController GetNavController(params AppController[] controllers)
        {
            return UIThemeNavigationActivity.Instantiate(controllers);
        }
    }
}
