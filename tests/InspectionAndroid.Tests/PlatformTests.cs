/*
 * Tests the Android platform layer after PlatformInitiator.Init: preferences written to a file
 * under shared_prefs, and system folders under the app's files root. Each test calls Init first,
 * because IUserDefault.Default and ISystemInformation.Default must be the same instances Init
 * exposes, as the Assert.Same checks confirm.
 */
using System.IO;
using Android.App;
using Platform.Environment;
using Platform.Environment.Android;
using Xunit;

namespace InspectionAndroid.Tests
{
    public class PlatformTests
    {
        [Fact]
        public void UserDefault_KeepsValuesInTheDevicesPreferences()
        {
            PlatformInitiator.Init();
            IUserDefault preferences = IUserDefault.Default;

            preferences.SetString("DB_PATH", "inspection.db");
            preferences.SetInt("RUNS", 3);
            preferences.SetBool("REMEMBER", true);

            Assert.Same(PlatformInitiator.Instance.UserDefault, preferences);
            Assert.Equal("inspection.db", preferences.GetString("DB_PATH"));
            Assert.Equal(3, preferences.GetInt("RUNS"));
            Assert.True(preferences.GetBool("REMEMBER"));
            // Reading the first file in shared_prefs shows that the values are written to disk,
            // not only held in memory.
            string stored = File.ReadAllText(Directory.GetFiles(Path.Combine(DeviceHost.FilesRoot, "shared_prefs"))[0]);
            Assert.Contains("inspection.db", stored);
            preferences.RemoveKey("RUNS");
            // A removed key no longer reports as present.
            Assert.False(preferences.HasKey("RUNS"));
            // A key that was never set reads as null rather than throwing.
            Assert.Null(preferences.GetString("MISSING"));
        }

        [Fact]
        public void PlatformInitiator_GivesFoldersUnderTheAppsFiles()
        {
            PlatformInitiator.Init();
            ISystemInformation information = ISystemInformation.Default;

            Assert.Same(SystemInformation.Instance, information);
            Assert.True(information.DocumentDirectory.Exists);
            Assert.True(information.TempDirectory.Exists);
            // Documents go under "files" and temporary data under "cache", both beneath the host's
            // files root.
            Assert.StartsWith(Path.Combine(DeviceHost.FilesRoot, "files"), (string)information.DocumentDirectory);
            Assert.StartsWith(Path.Combine(DeviceHost.FilesRoot, "cache"), (string)information.TempDirectory);
            // The test host reports a tablet idiom.
            Assert.Equal(Idiom.Tablet, information.Idiom);
            Assert.NotNull(information.DeviceId);
        }
    }
}
