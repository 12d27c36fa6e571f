/*
 * Lets the user view, test and save the service and authentication server URIs held in the local
 * SQLite database, and start a synchronization from them. Loading opens the connection, reads the
 * database and vessel ids that the service test sends, and fills both URI fields. Submit and
 * Synchronize write the fields back under the current user's id. Closing the screen disposes the
 * connection and, unless Submit completed, raises OnSubmitted with false. AutoSync makes loading
 * go straight into Synchronize and close once it succeeds.
 */
using Android.Framework.Core.Attribute;
using TELNORO.Common.Utilities.Exception;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Infrastructure.Credentials;
using TELNORO.Mobile.Infrastructure.Models;
using TELNORO.Mobile.Infrastructure.SQLite;
using TELNORO.Mobile.Infrastructure.Synchronization;
using TELNORO.Mobile.Inspection;
using TELNORO.Style.Android;
using Exception = TELNORO.Common.Utilities.Exception.TELNOROException;
using Configuration = TELNORO.Mobile.Infrastructure.Credentials.Configuration;
using InspectionAndroid.Activities;
using InspectionAndroid.Interfaces;
using Plugin.DeviceInfo.Abstractions;
using System;
using System.Net.Http;
using System.Threading;

namespace InspectionAndroid.Controllers
{
    [Navigation(typeof(ServerConnectionActivity), new Idiom[] { Idiom.Phone, Idiom.Tablet })]
    public class ServerConnectionController : RootController<IServerConnectionActivity>
    {
        // Raised with the sender and arguments of the SynchronizeController success that
        // Synchronize started.
        public event EventHandler OnSyncSuccessed;
        // Raised with true once Submit has saved both URIs, or with false when the screen is
        // dismissed without a completed Submit.
        public event Action<bool> OnSubmitted;
        // Opened on load and shared by Submit and Synchronize for the URI updates; it is null
        // until ControllerLoaded runs and is disposed on dismissal.
        private SQLiteConnection _Connection;
        public string DbPath { get; }
        public TELNORO_SEC_USER User { get; }
        // DbId and VesselDbId are read from the database info on load and sent with the service
        // connection test; they stay null if loading throws before reaching them.
        public string DbId { get; private set; }
        public string VesselDbId { get; private set; }
        public bool AutoSync { get; }
        public bool VerifyCredential { get; }
        public bool IsSubmitted { get; private set; }
        public ServerConnectionController(string db_path, TELNORO_SEC_USER user, bool verify = false, bool auto_sync = false)
        {
            this.DbPath = db_path;
            this.User = user;
            this.VerifyCredential = verify;
            this.AutoSync = auto_sync;
        }
        protected override void ControllerLoaded()
        {
            this.TELNOROIndicator.ShowLoading();

            ApplicationController.ConEx.Exception(() =>
            {
                // The connection must exist before the auto-sync step below, because Synchronize
                // writes the URIs through it.
                this._Connection = new SQLiteConnection(this.DbPath, false);
                TELNORO_DBS_DATABASEINFO info = Configuration.GetDbInfo(this._Connection);
                this.DbId = info.DB_ID;
                this.VesselDbId = Vessel.GetVessel(this._Connection, info.VESSEL_ID).DB_ID;

                // The returned settings list is read by position: index 0 feeds the service URI
                // field and index 1 the authentication URI field.
                var fields = Configuration.GetServiceUri(this._Connection, AppSetting.APPURIKEY_ID);
                this.IActivity.UriText = fields[0].KEY_VALUE;
                this.IActivity.AuthUriText = fields[1].KEY_VALUE;

                // Runs only after both fields are filled, because Synchronize reads and validates
                // them from the activity.
                if (this.AutoSync == true)
                {
                    this.Synchronize();
                }
            }, this.Activity, System.Reflection.MethodBase.GetCurrentMethod());

            this.TELNOROIndicator.Hide();
        }
        protected override void ViewDismissed()
        {
            this._Connection?.Dispose();

            // Submit sets IsSubmitted before finishing, so this false report covers only a close
            // without a completed Submit, including a close after Synchronize, which never sets
            // the flag.
            if (this.IsSubmitted == false)
            {
                this.OnSubmitted?.Invoke(false);
            }
            base.ViewDismissed();
        }
        public async void Submit()
        {
            this.TELNOROIndicator.ShowLoading();

            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                string uri = this.IActivity.UriText;
                string authUri = this.IActivity.AuthUriText;

                // Either blank field throws an InputException, ending the delegate before anything
                // is written to the database.
                if (uri.IsNullOrWhiteSpace() == true) throw new InputException("Please enter Server Url");
                if (authUri.IsNullOrWhiteSpace() == true) throw new InputException("Please enter Authentication Server Url");

                Configuration.UpdateServiceUri(this._Connection, AppSetting.APPURIKEY_ID, uri, this.User.USERID);
                Configuration.UpdateAuthUri(this._Connection, authUri, this.User.USERID);

                // Set before FinishAsync so the dismissal path does not also report false.
                this.IsSubmitted = true;
                await this.IUIActivity.FinishAsync();
                this.OnSubmitted?.Invoke(true);
            }, this.Activity, System.Reflection.MethodBase.GetCurrentMethod());

            this.TELNOROIndicator.Hide();
        }
        public async void TestServiceConnection()
        {
            // The token source is tied to the indicator's cancel action, so the user can abort the
            // request through the token passed to the test.
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            this.TELNOROIndicator.ShowCancel("Connecting...", tokenSource.Cancel);

            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                string uri = this.IActivity.UriText;
                if (uri.IsNullOrWhiteSpace() == true) throw new InputException("Please enter Server Url");

                // Sends the product code, build version and both database ids with the URI; the
                // success toast appears only if this call completes without throwing.
                await Utilities.TestServiceConnection(new HttpClient(), uri, AppSetting.PRODUCT_CODE, AppSetting.BN_VERSION, this.DbId, this.VesselDbId, tokenSource.Token);
                this.ToastShowShort("Connected Successfully");

            }, this.Activity, System.Reflection.MethodBase.GetCurrentMethod());

            this.TELNOROIndicator.Hide();
        }
        public async void TestAuthConnection()
        {
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            this.TELNOROIndicator.ShowCancel("Connecting...", tokenSource.Cancel);

            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                string uri = this.IActivity.AuthUriText;
                if (uri.IsNullOrWhiteSpace() == true) throw new InputException("Please enter Authentication Server Url");

                await Utilities.TestAuthConnection(new HttpClient(), uri, tokenSource.Token);
                this.ToastShowShort("Connected Successfully");

            }, this.Activity, System.Reflection.MethodBase.GetCurrentMethod());

            this.TELNOROIndicator.Hide();
        }
        public void Synchronize()
        {
            ApplicationController.ConEx.Exception(() =>
            {
                string uri = this.IActivity.UriText;
                string authUri = this.IActivity.AuthUriText;

                if (uri.IsNullOrWhiteSpace() == true) throw new InputException("Please enter Server Url");
                if (authUri.IsNullOrWhiteSpace() == true) throw new InputException("Please enter Authentication Server Url");

                // Both URIs are saved before the sync screen starts, so the stored values match
                // the fields when synchronization opens.
                Configuration.UpdateServiceUri(this._Connection, AppSetting.APPURIKEY_ID, uri, this.User.USERID);
                Configuration.UpdateAuthUri(this._Connection, authUri, this.User.USERID);

                SynchronizeController controller = new SynchronizeController(this.DbPath, this.User, this.VerifyCredential);
                // On success the event is forwarded, and in auto-sync mode this screen also
                // closes, returning straight to the caller.
                controller.OnSuccessed += (s, e) =>
                {
                    this.OnSyncSuccessed?.Invoke(s,e);
                    if (this.AutoSync == true)
                    {
                        this.IUIActivity.FinishAsync();
                    }
                };
                this.IUIActivity.StartActivity(controller);

            }, this.Activity, System.Reflection.MethodBase.GetCurrentMethod());
        }
    }
}
