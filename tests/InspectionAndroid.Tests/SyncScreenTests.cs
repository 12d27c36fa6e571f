/*
 * UI tests that drive the app's settings screens through the device host and check the results in
 * two SQLite databases: the device's, through AppSetting.TELNORO_SQLITE, and the server's data
 * file, opened directly as the office side. Each test starts a TestServer, then StartApp, then
 * reaches Settings by Login, Database, the sync button and a sign-in, as OpenSettings does.
 * TypeUrls then fills the two address fields. Screen lines are addressed by the number printed at
 * their start, so Nth and TestScreen.Line read the screen again on every call and stay valid after
 * the screen changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TELNORO.Mobile.Infrastructure.SQLite;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Models;
using Xunit;
using static InspectionAndroid.Tests.TestScreen;

namespace InspectionAndroid.Tests
{
    // Server Connection and Synchronize, reached before the login as a person does: Login ->
    // Database -> the database's sync button -> Settings (after its sign-in), against the
    // replacement server.
    public class SyncScreenTests
    {
        /// <summary>The number of the nth screen line with the mark (1 = the first).</summary>
        static int Nth(string mark, int n) => int.Parse(Regex.Matches(Host.Screen(), @"^\s*(\d+)\. .*" + Regex.Escape(mark), RegexOptions.Multiline)[n - 1].Groups[1].Value);

        /// <summary>The settings of the app's database, opened from the login screen with a user and password.</summary>
        static void OpenSettings()
        {
            Tap("Database");
            // Tap matches the first screen line that holds this text and a [tap] mark, so the
            // glyph text is the sync button's only handle.
            Tap("{f021}");
            // The settings sign-in asks for both user id and password. The same helper serves the
            // sync's password-only prompt when it is given null.
            SignIn(TestApp.UserId, TestApp.Password);
            // WaitFor polls for up to ten seconds. The activity heading confirms that the sign-in
            // passed before the caller goes on.
            WaitFor("== SettingActivity");
        }

        /// <summary>The settings' login screen; the user id is typed when given (the sync's asks only the password).</summary>
        static void SignIn(string user_id, string password)
        {
            // Both prompts show the PASSWORD label, so waiting on it works for the settings login
            // and for the sync's prompt alike.
            WaitFor("UITextLabel \"PASSWORD\"");
            if (user_id != null)
                Host.Type(Line("USER ID") + 1, user_id);
            // Each input field is the screen line right after its label, hence Line(...) + 1.
            Host.Type(Line("PASSWORD") + 1, password);
            Tap("{f00c}");
        }

        /// <summary>
        /// The first and second lines marked [type] on the Server Connection screen take the two
        /// addresses, in screen order. Every test here types the same server into both.
        /// </summary>
        static void TypeUrls(string url, string auth_url)
        {
            Host.Type(Nth("[type]", 1), url);
            Host.Type(Nth("[type]", 2), auth_url);
        }

        static string Address(string url) => url.Substring("http://".Length);

        [Fact]
        public void ServerConnection_TestsBothUrls_ShowsTheErrorOfAWrongOne_AndSavesThem()
        {
            using TestServer server = new TestServer();
            TestApp.StartApp();
            OpenSettings();
            Tap("Server Connection");

            TypeUrls(Address(server.Url), Address(server.Url));
            // The nth line holding Test is the nth Test button, so each tap checks the address in
            // the matching field.
            Host.Tap(Nth("Test", 1));
            Assert.Contains("-- toast: Connected Successfully", Host.Screen());
            Host.Tap(Nth("Test", 2));
            Assert.Contains("-- toast: Connected Successfully", Host.Screen());
            // A path after the host makes both checks fail with the endpoint error. Each error
            // shows in a dialog that must be closed with OK before the next tap reaches the
            // screen.
            TypeUrls(Address(server.Url) + "/inspection", Address(server.Url) + "/inspection");
            Host.Tap(Nth("Test", 1));
            Assert.Contains("The request uri is not a valid server endpoint.", Host.Screen());
            Tap("OK");
            Host.Tap(Nth("Test", 2));
            Assert.Contains("The request uri is not a valid server endpoint.", Host.Screen());
            Tap("OK");

            TypeUrls(Address(server.Url), Address(server.Url));
            // This button saves the addresses. The Settings row then lists the url with its
            // scheme.
            Tap("{f00c}");
            WaitFor("Server Connection | " + server.Url);
            // The rows are ordered by key, so the authentication address comes before the
            // inspection address in the expected array.
            Assert.Equal(new[] { "BNAuthenticationWebApiURL " + server.Url, "InspectionWebApiURL " + server.Url },
                AppSetting.TELNORO_SQLITE.ExecuteQuery("SELECT APPKEY_ID, KEY_VALUE FROM TELNORO_CONFIG_APPSETTINGS WHERE DB_ID = @P0 ORDER BY APPKEY_ID", "DB01").Select(x => x["APPKEY_ID"] + " " + x["KEY_VALUE"]));
        }

        /// <summary>
        /// An audit report with a document, made on the device by the test user signed in earlier
        /// (behind the licence check), who has signed out since. Returns the report's id.
        /// </summary>
        static async Task<string> MakeReportWithDocumentAsync()
        {
            // Fills the signed-in values straight from the device database, without the login
            // screen, so that the report code has a user and a vessel.
            TestApp.SetSignedIn();
            REPORT_AU_IA_DETAIL audit = new REPORT_AU_IA_DETAIL { CATEGORY_ID = Report.ReportAUId, INPUT_TITLE = "Annual ISM audit", INPUT_INVOLVE_INTERNAL = -1, INPUT_AUDITINSPECT_CODE = 101, INPUT_CHECKLISTTMPL_RECID = "T01", INPUT_AUIS_PORT = "NLRTM", INPUT_AUIS_INSPECTOR = "I01" };
            await Report.ExecuteReportAsync(new REPORT_INFO(), audit, DateTime.Now);
            // Single holds because the database is new, so the one row is this audit's main record
            // and its REC_ID is the report id.
            string report_id = (string)AppSetting.TELNORO_SQLITE.ExecuteQuery("SELECT REC_ID FROM TELNORO_RPT_MAIN").Single()["REC_ID"];
            string file = Path.Combine(AppSetting.TEMP_DIRECTORY, "survey.txt");
            File.WriteAllText(file, "Class survey notes");
            DocumentManager manager = new DocumentManager();
            // The file is tied to the report by the audit category and the report id, which is how
            // the office side later finds it through TELNORO_ITEMDOC.
            manager.Add(Report.ReportAUId, report_id, file, null);
            DocumentManager.Save(manager, DateTime.Now);
            // Clearing the login leaves no one signed in, so the settings login and the sync must
            // sign in for themselves.
            Configuration.ClearLoginCredential();
            return report_id;
        }

        [Fact]
        public async Task Synchronize_UploadsAReportAndItsDocument_DownloadsATemplate_AndASecondRunUploadsThemNoMore()
        {
            using TestServer server = new TestServer("INSERT INTO TELNORO_REG_CHECKLIST_TMPL (CHECKLISTTMPL_RECID, DESCRIPTION, INACTIVE, REC_DELETED, REC_REVDATE) VALUES ('T02', 'Engine room checklist', 0, 0, '2026-01-01 10:00:00');");
            using SQLiteConnection office = new SQLiteConnection(server.DataFile, false);
            TestApp.StartApp();
            // The report exists before Settings opens, so the first sync has something to upload.
            string report_id = await MakeReportWithDocumentAsync();
            OpenSettings();

            // No server is set yet: Synchronize opens the Server Connection screen, whose
            // Synchronize saves the addresses and runs the sync.
            Tap("Synchronize");
            // With no saved addresses, the Synchronize row leads to Server Connection instead of
            // running the sync.
            WaitFor("== ServerConnectionActivity");
            TypeUrls(Address(server.Url), Address(server.Url));
            Tap("Synchronize");
            WaitFor("-- toast: Synchronized Successfully");

            // Upload checks on the office side. The main row keeps the device's id, one audit row
            // points at it, and exactly one document joins to it through TELNORO_ITEMDOC.
            Assert.Equal(report_id, office.ExecuteQuery("SELECT REC_ID FROM TELNORO_RPT_MAIN").Single()["REC_ID"]);
            Assert.Single(office.ExecuteQuery("SELECT * FROM TELNORO_RPT_AUDIT_INSPECT WHERE RPT_REC = @P0", report_id));
            var document = office.ExecuteQuery("SELECT A.DOC_ID, A.XPATH FROM TELNORO_DOCUMENT A INNER JOIN TELNORO_ITEMDOC B ON A.DOC_ID = B.DOC_ID WHERE B.ITEM_ID = @P0", report_id).Single();
            // The server keeps uploaded files under a documents folder beside its data file, at
            // the row's XPATH.
            string uploaded = Path.Combine(Path.GetDirectoryName(server.DataFile), "documents", (string)document["XPATH"]);
            Assert.Equal("Class survey notes", File.ReadAllText(uploaded));
            // The download check: the template row that only the server had now exists on the
            // device, and a sync date has been recorded.
            Assert.Single(AppSetting.TELNORO_SQLITE.ExecuteQuery("SELECT * FROM TELNORO_REG_CHECKLIST_TMPL WHERE CHECKLISTTMPL_RECID = @P0", "T02"));
            Assert.NotNull(AppSetting.TELNORO_SQLITE.ExecuteQuery("SELECT DB_SYNCDATE FROM TELNORO_DBS_DATABASEINFO").Single()["DB_SYNCDATE"]);

            // The second run, from the settings now that the addresses are saved, sends none of them again.
            office.ExecuteNonQuery("UPDATE TELNORO_RPT_MAIN SET DESCRIPTION = @P0", "changed at the office");
            // The office-side edits are the marker: if the second run uploaded either row again,
            // the device's values would overwrite them.
            office.ExecuteNonQuery("UPDATE TELNORO_RPT_AUDIT_INSPECT SET DESCRIPTION = @P0", "changed at the office");
            // Deleting the stored file shows whether the document is sent again, because an upload
            // would recreate it.
            File.Delete(uploaded);
            // Back on Settings, the Synchronize row now shows a last-sync time and syncs directly.
            Host.Back();
            WaitFor("Synchronize | Last Synchronized ");
            Tap("Synchronize");
            WaitFor("-- toast: Synchronized Successfully");
            // Both descriptions stay as the office set them, so neither row was sent again.
            Assert.Equal("changed at the office", office.ExecuteQuery("SELECT DESCRIPTION FROM TELNORO_RPT_MAIN").Single()["DESCRIPTION"]);
            Assert.Equal("changed at the office", office.ExecuteQuery("SELECT DESCRIPTION FROM TELNORO_RPT_AUDIT_INSPECT").Single()["DESCRIPTION"]);
            Assert.False(File.Exists(uploaded));
        }

        [Fact]
        public void AWrongPasswordIsRefused_ByTheSettingsLogin_AndByTheServerWhenTheSyncAsksAgain()
        {
            // The office has given the user a new password; the device still holds the old one.
            using TestServer server = new TestServer();
            // The office copy gets a new hash for the user, while the device database keeps the
            // seeded password.
            using (SQLiteConnection office = new SQLiteConnection(server.DataFile, false))
                office.ExecuteNonQuery("UPDATE TELNORO_SEC_USER SET PASSWORD = @P0 WHERE USERID = @P1", TELNORO.Mobile.Infrastructure.Credentials.Login.GenerateHashPassword("renewed"), TestApp.UserId);
            TestApp.StartApp();
            Tap("Database");
            Tap("{f021}");
            // The device's own check refuses the wrong password, before any server is involved.
            SignIn(TestApp.UserId, "wrong");
            Assert.Contains("Invalid password", Host.Screen());
            Tap("OK");
            // Only the password is typed on the retry.
            SignIn(null, TestApp.Password);
            WaitFor("== SettingActivity");

            Tap("Server Connection");
            TypeUrls(Address(server.Url), Address(server.Url));
            // The device still holds the old password, which the server now refuses.
            Tap("Synchronize");
            WaitFor("-- toast: The user name or password is incorrect.");
            // The sync's prompt shows the user id in a disabled field, so only the password can
            // change. This is why SignIn takes null here.
            Assert.Contains("\"INSP01\" [type] (disabled)", Host.Screen());
            // A wrong password gets the same server refusal. The new password then lets the sync
            // finish.
            SignIn(null, "wrong");
            WaitFor("-- toast: The user name or password is incorrect.");
            SignIn(null, "renewed");
            WaitFor("-- toast: Synchronized Successfully");
        }

        [Fact]
        public void ASyncThatFailsPartWay_ShowsTheStageItStoppedAt_AndKeepsNothingOfTheRun()
        {
            // The office database has lost the audit table that one of the last downloads reads.
            using TestServer server = new TestServer("INSERT INTO TELNORO_REG_CHECKLIST_TMPL (CHECKLISTTMPL_RECID, DESCRIPTION, INACTIVE, REC_DELETED, REC_REVDATE) VALUES ('T02', 'Engine room checklist', 0, 0, '2026-01-01 10:00:00');\n"
                + "ALTER TABLE TELNORO_RPT_AUDIT_INSPECT RENAME TO TELNORO_RPT_AUDIT_INSPECT_OLD;");
            TestApp.StartApp();
            OpenSettings();
            Tap("Server Connection");
            TypeUrls(Address(server.Url), Address(server.Url));

            Tap("Synchronize");
            WaitFor("Synchronize Failed");
            Assert.Contains("no such table: TELNORO_RPT_AUDIT_INSPECT", Host.Screen());
            // The failure dialog shows the stage as done/total. A stage such as 5 of 9 lies within
            // 1..8, so the run stopped after some stages had run and before the last one.
            Match stage = Regex.Match(Host.Screen(), @"UITextLabel ""(\d+)/(\d+)""");
            Assert.InRange(int.Parse(stage.Groups[1].Value), 1, int.Parse(stage.Groups[2].Value) - 1);
            // Nothing of the run stays: the template from the earlier stage is gone and no sync
            // date is set.
            Assert.Empty(AppSetting.TELNORO_SQLITE.ExecuteQuery("SELECT * FROM TELNORO_REG_CHECKLIST_TMPL WHERE CHECKLISTTMPL_RECID = @P0", "T02"));
            Assert.Null(AppSetting.TELNORO_SQLITE.ExecuteQuery("SELECT DB_SYNCDATE FROM TELNORO_DBS_DATABASEINFO").Single()["DB_SYNCDATE"]);
            Tap("OK");
            // Closing leads back to the Server Connection screen the sync was started from.
            Tap("Close");
            WaitFor("== ServerConnectionActivity");
        }
    }
}
