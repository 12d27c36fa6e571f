/*
 * Drives the settings screen: a three-section menu of server configuration, synchronization and
 * export actions, and system information read from the local SQLite database. The menu rows are
 * built once in the constructor, and RefreshInfo rewrites their descriptions from the database
 * info and then notifies the activity. Without a user, loading first opens a login screen over the
 * shared connection and closes the settings screen if that login is dismissed. ItemClicked maps
 * section and row positions to child screens whose success events call RefreshInfo again, and
 * export encrypts a copy of the database and offers it through a share chooser.
 */
using Android.Framework.Core.Attribute;
using Android.Framework.Core.UIKit;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using TELNORO.Common.Encryption.V2;
using TELNORO.Event.Progress;
using TELNORO.Mobile.Infrastructure.Credentials;
using TELNORO.Mobile.Infrastructure.File;
using TELNORO.Mobile.Infrastructure.Models;
using TELNORO.Mobile.Infrastructure.SQLite;
using TELNORO.Mobile.Infrastructure.Synchronization;
using TELNORO.Mobile.Inspection;
using TELNORO.Style.Android;
using InspectionAndroid.Activities;
using InspectionAndroid.Interfaces;
using Plugin.DeviceInfo.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using Configuration = TELNORO.Mobile.Infrastructure.Credentials.Configuration;

// https://developer.android.com/guide/topics/providers/content-provider-creating#FileProvider
// https://stackoverflow.com/questions/49461500/how-should-i-share-my-sqlite-database-on-my-xamarin-forms-app
// https://stackoverflow.com/questions/56611672/xamarin-android-share-file-via-gmail-bluetooth-etc

namespace InspectionAndroid.Controllers
{
    [Navigation(typeof(SettingActivity), new Idiom[] { Idiom.Phone, Idiom.Tablet })]
    public class SettingController : RootController
    {
        private SQLiteConnection _Connection;
        // One header per section; MenuList gets one list per header, so the section indexes used
        // in ItemClicked and RefreshInfo follow this order.
        public readonly string[] MenuHeader = new[] { "Web Server Configuration", "Data Synchronization", "System Information" };
        public string DbPath { get; }
        public bool VerifyCredential { get; }
        public TELNORO_SEC_USER User { get; private set; }
        public List<Instance>[] MenuList { get; private set; }
        // Remember the last encrypted export and the source file's write time, so an unchanged
        // database is shared again without re-encrypting.
        public string ExportDbPath { get; private set; }
        public DateTime? ExportedDbLastWriteTime { get; private set; }
        public class Instance
        {
            public string Title { get; set; }
            public string Description { get; set; }
            public Instance(string title, string description)
            {
                this.Title = title;
                this.Description = description;
            }
        }
        public SettingController(string path, TELNORO_SEC_USER user = null)
        {
            this.DbPath = path;
            this.User = user;
            // A user passed in counts as verified: only then is the Restore Database row added,
            // and the flag is passed on to SynchronizeController.
            this.VerifyCredential = user != null;
            this.Initial();
        }
        private void Initial()
        {
            this.MenuList = this.MenuHeader
                .Select(x => new List<Instance>())
                .ToArray();

            // Row order matters: RefreshInfo writes descriptions by fixed index and ItemClicked
            // dispatches by position, so inserting a row shifts both. The placeholders set here
            // remain until RefreshInfo completes.
            this.MenuList[0].Add(new Instance("Server Connection", "No server connection yet"));
            this.MenuList[1].Add(new Instance("Synchronize", "-"));
            this.MenuList[1].Add(new Instance("Export Database", "Export application data to local storage"));
            if (this.VerifyCredential) this.MenuList[1].Add(new Instance("Restore Database", "Restore application from local database"));
            this.MenuList[2].Add(new Instance("Site ID", AppSetting.DB_ID));
            this.MenuList[2].Add(new Instance("Vessel", "-"));
            this.MenuList[2].Add(new Instance("Time Zone", "-"));
            this.MenuList[2].Add(new Instance("DB Version", "-"));
            this.MenuList[2].Add(new Instance("App Version", $"Version {AppSetting.APP_VERSION}"));
        }
        protected override void ControllerLoaded()
        {
            this._Connection = new SQLiteConnection(this.DbPath, false);

            this.RefreshInfo();

            if (this.User == null)
            {
                SettingLoginController controller = new SettingLoginController(this._Connection);
                // The login result replaces User, with null on a close; a close (false) also
                // finishes this settings screen.
                controller.OnSubmitted += (v, u) =>
                {
                    this.User = u;

                    if (v == false) // Close
                    {
                        this.Activity.Finish();
                    }
                };
                this.IUIActivity.StartActivity(controller);
            }
        }
        protected override void ViewDismissed()
        {
            this._Connection?.Dispose();
        }
        public void ItemClicked(int section, int position)
        {
            // Positions match the row order built in Initial: section 0 row 0 opens the server
            // screen, and section 1 rows 0 to 2 synchronize, export and restore.
            if (section == 0 && position == 0)
            {
                ServerConnectionController serverConnectionController = new ServerConnectionController(this.DbPath, this.User);
                // Info is refreshed only after a successful Submit or a successful synchronization
                // started from that screen.
                serverConnectionController.OnSubmitted += (v) =>
                {
                    if (v == true)
                    {
                        this.RefreshInfo();
                    }
                };
                serverConnectionController.OnSyncSuccessed += (s, e) =>
                {
                    this.RefreshInfo();
                };
                this.IUIActivity.StartActivity(serverConnectionController);
            }
            else if (section == 1 && position == 0)
            {
                this.Synchronize();
            }
            else if (section == 1 && position == 1)
            {
                this.ExportDb();
            }
            else if (section == 1 && position == 2)
            {
                this.IUIActivity.StartActivity(new RestoreDatabaseController(false));
            }
        }
        private async void RefreshInfo()
        {
            this.TELNOROIndicator.ShowLoading();

            // RunOnUiThread posts the list notification to the UI thread, since this delegate is
            // handed to the task-based wrapper.
            await ApplicationController.ConEx.ExceptionTaskAsync(() =>
            {
                TELNORO_DBS_DATABASEINFO info = Configuration.GetDbInfo(this._Connection, AppSetting.DISTRIBUTOR);
                // A missing vessel gives a null name, so the row shows the id followed by " - "
                // and nothing after it.
                string vessel = Vessel.GetVessel(this._Connection, info.VESSEL_ID)?.VESSEL_NAME;
                TimeSpan offset = Configuration.GetTimeZone(info).Offset;

                // A null address keeps the placeholder text; a null sync date leaves "Last
                // Synchronized " with no date after it.
                this.MenuList[0][0].Description = info.IP_ADDRESS ?? "No server connection yet";
                this.MenuList[1][0].Description = $"Last Synchronized {info.DB_SYNCDATE?.ToString("dd/MM/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture)}";
                this.MenuList[2][0].Description = info.DB_ID;
                this.MenuList[2][1].Description = $"{info.VESSEL_ID} - {vessel}";
                // Builds a signed hours:minutes string: +5:30 gives "+05:30", -3:30 gives "-03:30"
                // (the sign comes from the hours format and Math.Abs drops it from the minutes),
                // and zero gives "00:00" with no sign.
                this.MenuList[2][2].Description = $"{(offset.Hours > 0 ? offset.Hours.ToString("+00") : offset.Hours.ToString("00"))}:{Math.Abs(offset.Minutes):00}";
                this.MenuList[2][3].Description = $"Version {info.DB_VERSION}";

                this.RunOnUiThread(() => this.IUIActivity.NotifyDataSetChanged());
            }, this.Activity, System.Reflection.MethodBase.GetCurrentMethod());

            this.TELNOROIndicator.Hide();
        }
        private void Synchronize()
        {
            ApplicationController.ConEx.Exception(() =>
            {
                List<TELNORO_CONFIG_APPSETTINGS> fields = Configuration.GetServiceUri(this._Connection, AppSetting.APPURIKEY_ID);

                // Index 0 and 1 are the service and authentication URIs; if either is blank, the
                // server connection screen opens instead of synchronizing.
                if (string.IsNullOrWhiteSpace(fields[0].KEY_VALUE) || string.IsNullOrWhiteSpace(fields[1].KEY_VALUE))
                {
                    this.ItemClicked(0, 0);
                }
                else
                {
                    SynchronizeController controller = new SynchronizeController(this.DbPath, this.User, this.VerifyCredential);
                    this.IUIActivity.StartActivity(controller);
                    controller.OnSuccessed += (s, e) =>
                    {
                        this.RefreshInfo();
                    };
                }
            }, this.Activity, System.Reflection.MethodBase.GetCurrentMethod());
        }
        private async void ExportDb()
        {
            this.TELNOROIndicator.ShowLoading();

            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                string input = this.DbPath;
                FileInfo info = new FileInfo(input);

                // Re-encrypts when no earlier export file exists or the database has been written
                // since; otherwise the cached file is shared again. On the first call ExportDbPath
                // is null, and File.Exists returns false for null.
                if (File.Exists(this.ExportDbPath) == false || this.ExportedDbLastWriteTime != info.LastWriteTime)
                {
                    string output = TELNORO.Common.Utilities.Extension.UtilUri.PathCombine(AppSetting.TEMP_DIRECTORY, Path.GetFileName(input));
                    // A leftover file at the target path is deleted before the new encrypted copy
                    // is written.
                    if (File.Exists(output) == true) File.Delete(output);

                    FileEncrypt fileEncrypt = new FileEncrypt(1000000, input, output);
                    fileEncrypt.MetadataType = MetadataType.Json;
                    // Metadata prepared from the open connection is attached in JSON form.
                    fileEncrypt.Metadata = (Dictionary<string, object>)FileHandler.PrepareMetadata(this._Connection);
                    fileEncrypt.Progress += (s, e) =>
                    {
                        // Progress updates the indicator text, for example "50% 2MB of 4MB".
                        this.TELNOROIndicator.Message = $"{e.Percentage}% {e.PositionToMByte}MB of {e.LengthToMByte}MB";
                    };
                    await fileEncrypt.TELNOROExecuteAsync(AppSetting.PRODUCT_CODE);

                    // The cache fields are set only after encryption finishes, so a failed run
                    // leaves the next export to try again.
                    this.ExportDbPath = output;
                    this.ExportedDbLastWriteTime = info.LastWriteTime;
                }

                // The file is exposed as a content URI through the app's FileProvider authority,
                // and the read-permission flag lets the app picked in the chooser open it.
                Android.Net.Uri contentUri = FileProvider.GetUriForFile(this.Activity, AppInformation.FileProviderAuthorityId, new Java.IO.File(this.ExportDbPath));

                Android.Content.Intent share = ShareCompat.IntentBuilder.From(this.Activity)
                   .SetType("**/**")
                   .SetStream(contentUri).Intent;
                share.AddFlags(Android.Content.ActivityFlags.GrantReadUriPermission);
                this.Activity.StartActivity(Android.Content.Intent.CreateChooser(share, "Export"));

            }, this.Activity, System.Reflection.MethodBase.GetCurrentMethod());

            this.TELNOROIndicator.Hide();
        }
    }
}
