/*
 * Checks that a confirmation alert keeps its answer pending while it is shown, and answers true
 * once its Yes button is tapped.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Framework.Core.UIKit;
using Xunit;

namespace InspectionAndroid.Tests
{
    public class AlertTests
    {
        public class HostActivity : UIActivity
        {
        }

        [Fact]
        public void AlertConfirmation_AnswersTrueWhenItsPositiveButtonIsTapped()
        {
            DeviceHost host = DeviceHost.Current;
            host.Start(typeof(HostActivity));
            Task<bool> answer = null;
            host.Post(() => answer = UIAlertDialog.AlertConfirmationAsync(host.TopActivity, "Delete", "Delete the report?"));
            host.RunUntilIdle();
            string screen = host.Screen();
            Assert.Contains("Delete the report?", screen);
            Assert.False(answer.IsCompleted);

            // Screen lines are numbered; the pattern takes the number, with or without its dot, of
            // the first line holding Yes, and Tap presses that line.
            host.Tap(int.Parse(Regex.Match(screen, @"(\d+)\.? [^\n]*Yes").Groups[1].Value));

            Assert.True(answer.IsCompleted && answer.Result);
        }
    }
}
