/*
 * Tests the database screen in its quick and full modes, the settings login and screen, database
 * export, the menu and the error alert's details, all through the test host. Database files a test
 * creates are recorded with Keep, and Dispose deletes them after each test, as xUnit builds a new
 * instance per test. ExportedDatabase encrypts a database the way the Export button does, giving
 * Browse a file it should accept. The Export test checks the other direction, decrypting the
 * output and comparing it byte for byte with the live database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using TELNORO.Common.Encryption.V2;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Infrastructure.SQLite;
using Xunit;
using static InspectionAndroid.Tests.TestScreen;
using FileHandler = TELNORO.Mobile.Infrastructure.File.FileHandler;

namespace InspectionAndroid.Tests
{
    // The database screen (quick and full mode), the settings and their login, the menu and the
    // error alert's details, through the screen.
    public class SettingScreenTests : IDisposable
    {
        /// <summary>
        /// The folder the database screen lists; a file created here shows up as an entry.
        /// </summary>
        static string DatabaseFolder => Path.Combine(DeviceHost.FilesRoot, "files", "Database");

        readonly List<string> _files = new List<string>();

        /// <summary>
        /// File.Delete does nothing for a file that is gone, so a test that removed its own kept
        /// file still cleans up.
        /// </summary>
        public void Dispose() => _files.ForEach(File.Delete);

        string Keep(string path)
        {
            _files.Add(path);
            return path;
        }

        /// <summary>A database of the test rows encrypted the way Settings' Export writes it.</summary>
        static async Task<string> ExportedDatabase(string name)
        {
            // A fresh temp folder, so the plain and encrypted copies never clash with other runs.
            string folder = Directory.CreateTempSubdirectory("export").FullName;
            string input = TestApp.CreateDatabase(name, folder), output = Path.Combine(folder, "out", name);
            Directory.CreateDirectory(Path.GetDirectoryName(output));
            // The metadata is read from the plain copy, and the using closes the connection before
            // the encrypted path is returned.
            using (SQLiteConnection connection = new SQLiteConnection(input, false))
            {
                FileEncrypt encrypt = new FileEncrypt(1000000, input, output) { MetadataType = MetadataType.Json, Metadata = FileHandler.PrepareMetadata(connection) };
                await encrypt.TELNOROExecuteAsync(AppSetting.PRODUCT_CODE);
            }
            return output;
        }

        /// <summary>The full database screen, opened from the login's "Database", nobody signed in.</summary>
        static void OpenDatabaseScreen()
        {
            // With a database the app opens the login, whose Database button opens the full mode.
            TestApp.StartApp();
            Tap("Database");
            WaitFor("ship.db");
        }

        /// <summary>Types into the text box on the line after the label (the settings login's boxes have no hint).</summary>
        static void TypeAfter(string label, string text) => Host.Type(Line(label) + 1, text);

        /// <summary>From the database screen: ship.db's settings button, then the settings login.</summary>
        static void SignInToSettings(string user_id, string password)
        {
            // The line after ship.db is its settings button.
            Host.Tap(Line("ship.db") + 1);
            TypeAfter("USER ID", user_id);
            TypeAfter("PASSWORD", password);
            Tap("{f00c}");
        }

        [Fact]
        public void QuickMode_ListsTheDatabases_AndSelectingOneEndsInTheLicenceRefusal()
        {
            // A second database, so the quick mode has another one to pick.
            Keep(TestApp.CreateDatabase("other.db", DatabaseFolder));
            TestApp.StartSignedIn();
            string current = AppSetting.DB_PATH;

            Tap("MV Test Carrier");
            WaitFor("other.db");
            // Quick mode is the same activity without the {f067} add button.
            Assert.StartsWith("== RestoreDatabaseActivity", Host.Screen());
            Assert.Contains("V01; MV Test Carrier; v2.0;", Host.Screen());
            Assert.DoesNotContain("{f067}", Host.Screen());
            Tap("other.db");

            // Switching databases passes through the licence check, which refuses, so DB_PATH
            // stays on the current database.
            WaitFor("License is missing");
            Assert.Equal(current, AppSetting.DB_PATH);
        }

        [Fact]
        public void QuickMode_SelectingTheOpenDatabaseClosesTheScreen()
        {
            TestApp.StartSignedIn();
            Tap("MV Test Carrier");
            WaitFor("ship.db");

            // Picking the database already open just closes the list and returns to the tabs.
            Tap("ship.db");

            Assert.StartsWith("== UIThemeTabBarActivity", Host.Screen());
        }

        [Fact]
        public void Submit_RefusesWhenNoDatabaseIsSelected()
        {
            // Without a database the app opens this screen directly, and DB_PATH stays null.
            TestApp.StartApp(with_database: false);
            WaitFor("Restore Database");

            Tap("{f00c}");

            Assert.Contains("Please select an item", Host.Screen());
            Assert.Null(AppSetting.DB_PATH);
        }

        [Fact]
        public async Task Browse_RestoresAnExportedDatabase_AndSubmitSetsIt()
        {
            string exported = await ExportedDatabase("restored.db");
            OpenDatabaseScreen();

            // {f067} browses for a file; the host picks the exported one, which ends up in the
            // Database folder.
            Tap("{f067}");
            Host.Pick(exported);
            WaitFor("restored.db");

            string restored = Keep(Path.Combine(DatabaseFolder, "restored.db"));
            Assert.Contains("toast: File added", Host.Screen());
            Assert.Matches(@"restored\.db \| V01; MV Test Carrier; v2\.0;", Host.Screen());
            Assert.True(File.Exists(restored));

            // Selecting then confirming with {f00c} makes it DB_PATH and opens the login.
            Tap("restored.db");
            Tap("{f00c}");
            Assert.Equal(restored, AppSetting.DB_PATH);
            Assert.StartsWith("== LoginActivity", Host.Screen());
        }

        [Fact]
        public void Browse_RefusesAFileThatIsNotAnExportedDatabase()
        {
            string plain = TestApp.CreateDatabase("plain.db", Directory.CreateTempSubdirectory("plain").FullName);
            OpenDatabaseScreen();

            Tap("{f067}");
            Host.Pick(plain);

            // A plain database file is refused with an IOException shown in the alert, and nothing
            // is copied in.
            WaitFor("Not a valid file.");
            Assert.Contains("System.IO.IOException", Host.Screen());
            Assert.False(File.Exists(Path.Combine(DatabaseFolder, "plain.db")));
        }

        [Fact]
        public void Delete_RemovesADatabase()
        {
            string other = Keep(TestApp.CreateDatabase("other.db", DatabaseFolder));
            OpenDatabaseScreen();

            // Two lines below a database's name is its delete button; Yes confirms.
            Host.Tap(Line("other.db") + 2);
            Tap("Yes");

            WaitFor("other.db", present: false);
            Assert.False(File.Exists(other));
            Assert.Contains("ship.db", Host.Screen());
        }

        /// <summary>
        /// Each case stops at a different check: empty user id, empty password, unknown user, wrong
        /// password. The settings login stays open each time.
        /// </summary>
        [Theory]
        [InlineData("", "secret", "Please enter User ID")]
        [InlineData("insp01", "", "Please enter Password")]
        [InlineData("nobody", "secret", "Could not find your TELNORO Account")]
        [InlineData("insp01", "wrong", "Invalid password")]
        public void SettingLogin_RefusesWhatDoesNotSignIn(string user_id, string password, string message)
        {
            OpenDatabaseScreen();

            SignInToSettings(user_id, password);

            Assert.Contains(message, Host.Screen());
            Assert.StartsWith("== SettingLoginActivity", Host.Screen());
        }

        [Fact]
        public void SettingLogin_ClosedWithoutSigningIn_ClosesTheSettings()
        {
            OpenDatabaseScreen();
            Host.Tap(Line("ship.db") + 1);

            // {f060} leaves the settings login without signing in and goes back to the database
            // screen.
            Tap("{f060}");

            Assert.StartsWith("== RestoreDatabaseActivity", Host.Screen());
        }

        [Fact]
        public void Settings_SignedIn_ShowTheDatabasesDetails()
        {
            OpenDatabaseScreen();
            // The server address is an app setting row keyed by the app's key id and product code;
            // the settings screen shows it as Server Connection.
            AppSetting.TELNORO_SQLITE.ExecuteNonQuery("INSERT INTO TELNORO_CONFIG_APPSETTINGS (DB_ID, APPKEY_ID, PRODUCT_CODE, KEY_VALUE, REC_DELETED) VALUES (@P0, @P1, @P2, @P3, 0)",
                "DB01", AppSetting.APPURIKEY_ID, AppSetting.PRODUCT_CODE, "http://127.0.0.1:5080/");

            SignInToSettings("insp01", TestApp.Password);

            WaitFor("Vessel | V01 - MV Test Carrier");
            string screen = Host.Screen();
            Assert.StartsWith("== SettingActivity", screen);
            foreach (string row in new[] { "Server Connection | http://127.0.0.1:5080/", "Site ID | DB01", "Time Zone | 00:00", "DB Version | Version 2.0" })
                Assert.Contains(row, screen);
        }

        [Fact]
        public async Task Export_WritesTheDatabaseEncrypted_AndSharesIt()
        {
            OpenDatabaseScreen();
            SignInToSettings("insp01", TestApp.Password);
            WaitFor("Export Database");

            // The database is written to the temp folder and handed on as a SEND intent through a
            // chooser.
            Tap("Export Database");

            Assert.Contains("opened outside the app: chooser \"Export\": SEND content://", Host.Screen());
            string exported = Path.Combine(AppSetting.TEMP_DIRECTORY, "ship.db"), decrypted = Path.Combine(AppSetting.TEMP_DIRECTORY, "decrypted.db");
            // The exported file is verified first, then decrypted and compared byte for byte with
            // the live database.
            FileHandler.VerifyDb(AppSetting.DISTRIBUTOR, exported);
            await new FileDecrypt(1000000, exported, decrypted).TELNOROExecuteAsync(AppSetting.PRODUCT_CODE);
            Assert.Equal(File.ReadAllBytes(AppSetting.DB_PATH), File.ReadAllBytes(decrypted));
        }

        [Theory]
        [InlineData("Sync", "== ServerConnectionActivity")]
        [InlineData("Settings", "== SettingActivity")]
        public void Menu_LeadsToItsScreen(string item, string screen)
        {
            TestApp.StartSignedIn();
            // {f0c9} opens the menu.
            Tap("{f0c9}");

            Tap(item);

            Assert.StartsWith(screen, Host.Screen());
        }

        [Fact]
        public void Menu_LogoutReturnsToTheLogin_AndClearsTheSignedInState()
        {
            TestApp.StartSignedIn();
            Tap("{f0c9}");

            Tap("Logout");

            Assert.StartsWith("== LoginActivity", Host.Screen());
            // Logout clears both the signed-in user and the vessel.
            Assert.Null(AppSetting.USER);
            Assert.Null(AppSetting.VESSEL);
        }

        [Fact]
        public void ErrorDetails_ViewShowsThem_AndCopyPutsThemOnTheClipboard()
        {
            // A text file is not an exported database, so picking it raises the error alert with
            // its details buttons.
            string text = Path.Combine(Directory.CreateTempSubdirectory("notes").FullName, "notes.txt");
            File.WriteAllText(text, "notes");
            OpenDatabaseScreen();
            Tap("{f067}");
            Host.Pick(text);
            WaitFor("View Details");

            Tap("Copy Details");
            // The details are the exception as JSON, with Message and ClassName fields.
            Assert.Contains("\"Message\": \"Not a valid file\"", Host.Clipboard);
            Assert.Contains("toast: Clipboard Copied", Host.Screen());

            Tap("View Details");
            Assert.StartsWith("== TextPreviewActivity", Host.Screen());
            Assert.Contains("\"ClassName\": \"System.IO.IOException\"", Host.Screen());
            // The preview replaces the dialog; Back returns to the database screen with the alert
            // shown again.
            Assert.DoesNotContain("-- dialog", Host.Screen());
            Host.Back();
            Assert.StartsWith("== RestoreDatabaseActivity", Host.Screen());
            Assert.Contains("View Details", Host.Screen());
        }
    }
}
