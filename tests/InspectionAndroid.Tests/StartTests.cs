/*
 * Checks where the app lands on start, with and without a database, and that the login refuses
 * empty fields and otherwise stops at the missing-licence alert.
 */
using Xunit;
using static InspectionAndroid.Tests.TestScreen;

namespace InspectionAndroid.Tests
{
    // The program's start: MainActivity, then the login or the database screen.
    public class StartTests
    {
        [Fact]
        public void WithADatabase_TheAppOpensTheLogin()
        {
            TestApp.StartApp();

            string screen = Host.Screen();
            Assert.StartsWith("== LoginActivity", screen);
            foreach (string view in new[] { "hint \"User ID\"", "hint \"Password\"", "Remember Me", "Database", "Login" })
                Assert.Contains(view, screen);
        }

        [Fact]
        public void WithoutADatabase_TheAppOpensTheDatabaseScreen()
        {
            TestApp.StartApp(with_database: false);

            Assert.StartsWith("== RestoreDatabaseActivity", Host.Screen());
            Assert.Contains("Restore Database", Host.Screen());
        }

        [Fact]
        public void Login_EndsInTheLicenceRefusal()
        {
            TestApp.StartApp();

            Type("User ID", "insp01");
            Type("Password", "secret");
            // Even filled-in credentials end at the licence alert, and OK leaves the login open.
            Tap("Login");

            Assert.Contains("-- dialog", Host.Screen());
            Assert.Contains("License is missing", Host.Screen());
            Tap("OK");
            Assert.StartsWith("== LoginActivity", Host.Screen());
        }

        [Fact]
        public void Login_RefusesAnEmptyUserIdAndAnEmptyPassword()
        {
            TestApp.StartApp();

            // The user id is checked before the password, so its alert comes first.
            Tap("Login");
            Assert.Contains("Please Enter User ID", Host.Screen());
            Tap("OK");
            Type("User ID", "insp01");
            Tap("Login");
            Assert.Contains("Please Enter Password", Host.Screen());
        }
    }
}
