/*
 * Handles sign-in: on load it either sends the user to restore a database, when no database path
 * is set, or logs in again with a saved credential without checking a password. Login validates
 * the input and runs the credential check on a worker task. It then opens the three-tab main
 * screen, showing a license-expiry alert first when a warning applies. The loading indicator is
 * shown before the guarded work and hidden after it returns. Logout finishes the presented
 * activity and clears the stored credential.
 */
namespace InspectionAndroid.Controllers
{
    using Android.Framework.Core;
    using Android.Framework.Core.Application;
    using Android.Framework.Core.Attribute;
    using Android.Framework.Core.UIKit;
    using TELNORO.Common.Utilities;
    using TELNORO.Common.Utilities.Extension;
    using TELNORO.Common.Utilities.Exception;
    using TELNORO.Mobile.Inspection;
    using TELNORO.Mobile.Infrastructure.Credentials;
    using TELNORO.Style.Android;
    using InspectionAndroid.Activities;
    using InspectionAndroid.Interfaces;
    using Plugin.DeviceInfo.Abstractions;
    using System;
    using System.Reflection;
    using System.Threading.Tasks;
    using Configuration = TELNORO.Mobile.Inspection.Configuration;

    [Navigation(typeof(LoginActivity), Idiom.Phone, Idiom.Tablet)]
    public class LoginController : RootController<ILoginActivity>
    {
        public LoginController() : base()
        {
            // Records this instance in the inherited LoginController member; ControllerLoaded
            // repeats the assignment.
            LoginController = this;
        }

        protected override void ControllerLoaded()
        {
            LoginController = this;
            // No login can run without a database path, so the restore screen opens and loading
            // stops here.
            if (AppSetting.DB_PATH == null)
            {
                PresentRestoreDatabase();
                return;
            }

            // A saved credential starts an automatic login: the ID is shown, remember stays on,
            // and pw_validation false lets the null password pass both the check in Login and
            // Configuration.Login.
            if (Configuration.HasLoginCredential(out var id))
            {
                IActivity.UserIdText = id;
                IActivity.RememberCredential = true;
                Login(id, null, true, false);
            }
        }

        /// <summary>
        /// Being async void, callers cannot await this; failures go through the ConEx wrapper, and
        /// the indicator is hidden only after that wrapper returns.
        /// </summary>
        public async void Login(string id, string password, bool remember = false, bool pw_validation = true)
        {
            TELNOROIndicator.ShowLoading();
            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                // Checked again because Login can also be called directly from the screen, not
                // only from ControllerLoaded.
                if (AppSetting.DB_PATH == null)
                {
                    PresentRestoreDatabase();
                    return;
                }

                if (id.IsNullOrWhiteSpace())
                {
                    throw new InputException("Please Enter User ID");
                }
                // The password is required only when pw_validation is true; the automatic login
                // passes false.
                if (pw_validation)
                {
                    if (password.IsNullOrWhiteSpace())
                    {
                        throw new InputException("Please Enter Password");
                    }
                }

                // Task.Run keeps the blocking login off the UI thread; if it throws, the rest of
                // the lambda, including navigation, is skipped.
                await Task.Run(() => Configuration.Login(AppSetting.TELNORO_SQLITE, id, password, remember, true, pw_validation));

                // With a warning, navigation happens only when the alert is dismissed, through its
                // callback.
                if (License.HasWarning(AppSetting.LICENSE, AppSetting.TIME_ZONE.Now))
                {
                    UIAlertDialog.ShowAlert(Activity, null,
                        $"Your license will be expire on {AppSetting.LICENSE.EXPIRY_DATE:dd-MMMM-yyyy}",
                        (s, e) => PresentLogin());
                }
                else
                {
                    PresentLogin();
                }
                // Runs right after the alert is shown, not after it is dismissed.
                IActivity.PasswordText = null;
            }, Activity, MethodBase.GetCurrentMethod());
            TELNOROIndicator.Hide();
        }

        public void PresentRestoreDatabase() => IUIActivity.StartActivity(new RestoreDatabaseController(false));

        public void Logout()
        {
            PresentedActivity?.Finish();
            Configuration.ClearLoginCredential();
        }

        /// <summary>
        /// The main screen has three tabs (home, findings, reports), each wrapped in its own
        /// navigation controller.
        /// </summary>
        private void PresentLogin() => IUIActivity.StartActivity(ApplicationController.GetTabController(
            ApplicationController.GetNavController(new HomeController()),
            ApplicationController.GetNavController(new FindingOverviewController()),
            ApplicationController.GetNavController(new ReportOverviewController())
            ));
    }
}
