/*
 * Collects a user id and password and reports the result to the caller through OnSubmitted. When
 * built with a SQLite connection, it records device info if absent and checks the credentials
 * against that database. When built with a user id, it shows that id locked and does no database
 * check. Either way the caller receives a user object holding the entered id and password, or
 * false and null when the screen closes without a completed submit.
 */
using Android.Framework.Core.Attribute;
using TELNORO.Common.Utilities.Exception;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Infrastructure.Credentials;
using TELNORO.Mobile.Infrastructure.Models;
using TELNORO.Mobile.Infrastructure.SQLite;
using TELNORO.Mobile.Inspection;
using TELNORO.Style.Android;
using InspectionAndroid.Activities;
using InspectionAndroid.Interfaces;
using Plugin.DeviceInfo.Abstractions;
using System;
using System.Threading.Tasks;
using Exception = TELNORO.Common.Utilities.Exception.TELNOROException;
using Configuration = TELNORO.Mobile.Infrastructure.Credentials.Configuration;

namespace InspectionAndroid.Controllers
{
    [Navigation(typeof(SettingLoginActivity), new Idiom[] { Idiom.Phone, Idiom.Tablet })]
    public class SettingLoginController : RootController<ISettingLoginActivity>
    {
        private SQLiteConnection _Connection;
        private string _UserId;
        // True only for the user-id constructor, where the id field is then disabled.
        private bool _HasCredential;
        public event Action<bool, TELNORO_SEC_USER> OnSubmitted;
        public bool IsSubmitted { get; private set; }

        public SettingLoginController(SQLiteConnection connection)
        {
            this._Connection = connection;
        }
        public SettingLoginController(string user_id)
        {
            this._UserId = user_id;
            this._HasCredential = true;
        }
        protected override void ControllerLoaded()
        {
            this.IActivity.UserIdEnabled = !this._HasCredential;
            this.IActivity.UserIdText = this._UserId;
        }
        public async void Submit()
        {
            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                string id = this.IActivity.UserIdText;
                string password = this.IActivity.PasswordText;

                if (id.IsNullOrWhiteSpace() == true) throw new InputException("Please enter User ID");
                if (password.IsNullOrWhiteSpace() == true) throw new InputException("Please enter Password");

                // Only the connection constructor sets _Connection; the database work runs on a
                // background task, and if Login.Verify throws, the screen stays open and no result
                // is raised.
                if (this._Connection != null)
                {
                    await Task.Run(() =>
                    {
                        Configuration.UpdateDeviceInfoIfNotExisted(Configuration.GetDbInfo(this._Connection), this._Connection, AppSetting.DEVICE_ID, "SYS");
                        Login.Verify(this._Connection, id, password);
                    });
                }

                // Marked before FinishAsync so the dismissal path does not raise a false result as
                // well.
                this.IsSubmitted = true;
                await this.IUIActivity.FinishAsync();
                this.OnSubmitted.Invoke(true, new TELNORO_SEC_USER() { USERID = id, PASSWORD = password });

            }, this.Activity, System.Reflection.MethodBase.GetCurrentMethod());
        }
        protected override void ViewDismissed()
        {
            if (this.IsSubmitted == false)
            {
                this.OnSubmitted.Invoke(false, null);
            }
            base.ViewDismissed();
        }
    }
}
