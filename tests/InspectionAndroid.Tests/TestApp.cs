using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Infrastructure.SQLite;
using Android.App;
using Android.Framework.Core.UIKit;
using InspectionAndroid.Controllers;
using Platform.Environment;
using TELNORO.Style.Android;
using Xunit;
using CredentialConfiguration = TELNORO.Mobile.Infrastructure.Credentials.Configuration;
using CredentialLogin = TELNORO.Mobile.Infrastructure.Credentials.Login;
using CredentialVessel = TELNORO.Mobile.Infrastructure.Credentials.Vessel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InspectionAndroid.Tests
{
    // The app's folders, a device database made from the shipped schema with the test rows, and
    // the signed-in state that Configuration.Login sets once License.Verify has passed.
    static class TestApp
    {
        public const string UserId = "INSP01", Password = "secret";

        class MemoryUserDefault : Dictionary<string, object>, IUserDefault
        {
            public bool HasKey(string key) => ContainsKey(key);
            public void RemoveKey(string key) => Remove(key);
            public bool GetBool(string key) => TryGetValue(key, out var v) && (bool)v;
            public void SetBool(string key, bool value) => this[key] = value;
            public int GetInt(string key) => TryGetValue(key, out var v) ? (int)v : 0;
            public void SetInt(string key, int value) => this[key] = value;
            public float GetFloat(string key) => TryGetValue(key, out var v) ? (float)v : 0;
            public void SetFloat(string key, float value) => this[key] = value;
            public string GetString(string key) => TryGetValue(key, out var v) ? (string)v : null;
            public void SetString(string key, string value) => this[key] = value;
        }

        public static void Configure()
        {
            AppSetting.ROOT_DIRECTORY = Directory.CreateTempSubdirectory("inspection-app").FullName;
            AppSetting.USER_DEFAULT ??= new MemoryUserDefault();
            AppSetting.DEVICE_ID = "DEVICE01";
            Configuration.ApplyConfiguration();
        }

        public static void RunScript(SQLiteConnection connection, string script)
        {
            foreach (string statement in script.Split(";\n").Where(x => x.Split('\n').Any(l => l.Trim().Length > 0 && !l.Trim().StartsWith("--"))))
                connection.ExecuteNonQuery(statement);
        }

        /// <summary>A database file in the app's Database folder, made from the schema and the test rows.</summary>
        public static string CreateDatabase(string name = "inspection.db", string folder = null)
        {
            string path = Path.Combine(folder ?? AppSetting.DATABASE_DIRECTORY, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Delete(path);
            using (SQLiteConnection connection = new SQLiteConnection(path, false))
            {
                RunScript(connection, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema", "schema.sql")));
                RunScript(connection, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "seed.sql"))
                    .Replace("{PRODUCT_CODE}", AppSetting.PRODUCT_CODE).Replace("{PRODUCT_NAME}", AppSetting.PRODUCT_NAME).Replace("{BN_VERSION}", AppSetting.BN_VERSION));
            }
            return path;
        }

        /// <summary>A new app with a new database, signed in as the test user behind the licence check.</summary>
        public static void SignIn()
        {
            Configure();
            Assert.True(Configuration.SetDbPath(CreateDatabase()));
            SetSignedIn();
        }

        /// <summary>What Configuration.Login sets once License.Verify has passed, on the app's database.</summary>
        public static void SetSignedIn()
        {
            var connection = AppSetting.TELNORO_SQLITE;
            var db_info = CredentialConfiguration.GetDbInfo(connection);
            var user = CredentialLogin.Verify(connection, UserId, Password);
            var vessel = CredentialVessel.Verify(connection, db_info.VESSEL_ID, UserId);
            Configuration.ApplyLoginConfiguration(connection);
            AppSetting.DB_ID = db_info.DB_ID;
            AppSetting.TIME_ZONE = CredentialConfiguration.GetTimeZone(db_info);
            AppSetting.USER = user;
            AppSetting.VESSEL = vessel;
            AppSetting.IS_REPORT_EVENT_GRANTED = Configuration.GetUserPrivilege(connection, "SAFIR_1REPORT", UserId);
            AppSetting.IS_REPORT_AU_IA_GRANTED = Configuration.GetUserPrivilege(connection, "SAFIR_1REPORTIA", UserId);
        }

        /// <summary>
        /// Starts the app (MainActivity) with a new database of the test rows set as the app's
        /// database, or with none.
        /// </summary>
        public static void StartApp(bool with_database = true)
        {
            IUserDefault preferences = global::Platform.Environment.Android.UserDefault.Instance;
            preferences.SetString(nameof(AppSetting.DB_PATH), with_database ? CreateDatabase("ship.db", Path.Combine(DeviceHost.FilesRoot, "files", "Database")) : null);
            // A new start: no one is signed in (an earlier test's sign-in stays in AppSetting).
            AppSetting.USER_DEFAULT = preferences;
            Configuration.ClearLoginCredential();
            TestScreen.Host.StartMainLauncher(typeof(InspectionAndroid.MainActivity).Assembly);
        }

        /// <summary>
        /// The app started on its database and signed in behind the licence check, showing the
        /// screens a login opens (LoginController.PresentLogin): home, findings and reports.
        /// </summary>
        public static void StartSignedIn()
        {
            StartApp();
            SetSignedIn();
            UIActivity login = (UIActivity)TestScreen.Host.TopActivity;
            TestScreen.Host.Post(() => login.StartActivity(ApplicationController.GetTabController(
                ApplicationController.GetNavController(new HomeController()),
                ApplicationController.GetNavController(new FindingOverviewController()),
                ApplicationController.GetNavController(new ReportOverviewController()))));
            TestScreen.Host.RunUntilIdle();
        }
    }
}
