using System;
using System.Text.RegularExpressions;
using Android.App;
using Xunit;

namespace InspectionAndroid.Tests
{
    // Drives the screen through the Android stand-in's commands, as a person does from the launcher.
    static class TestScreen
    {
        public static DeviceHost Host => DeviceHost.Current;

        /// <summary>The number of the first screen line that holds the text (and then the mark, when given).</summary>
        public static int Line(string text, string mark = null)
        {
            string screen = Host.Screen();
            Match line = Regex.Match(screen, @"^\s*(\d+)\. .*" + Regex.Escape(text) + (mark == null ? "" : ".*" + Regex.Escape(mark)), RegexOptions.Multiline);
            Assert.True(line.Success, $"no line with \"{text}\" on the screen:\n{screen}");
            return int.Parse(line.Groups[1].Value);
        }

        public static void Tap(string text) => Host.Tap(Line(text, "[tap]"));

        public static void Type(string hint, string text) => Host.Type(Line(hint, "[type]"), text);

        /// <summary>Runs the UI until the screen holds the text (or, with present false, no longer holds it).</summary>
        public static void WaitFor(string text, bool present = true)
        {
            Host.RunUntil(() => Host.Screen().Contains(text) == present, TimeSpan.FromSeconds(10));
            Assert.True(Host.Screen().Contains(text) == present, $"\"{text}\" is {(present ? "not " : "")}on the screen:\n{Host.Screen()}");
        }
    }
}
