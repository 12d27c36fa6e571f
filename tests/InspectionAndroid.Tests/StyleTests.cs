/*
 * Opens two shared style screens, a tree-view picker and a text preview, on top of an empty host
 * activity, and checks what they show.
 */
using System.Collections.Generic;
using Android.Framework.Core.UIKit;
using TELNORO.Style.Android;
using Xunit;
using static InspectionAndroid.Tests.TestScreen;

namespace InspectionAndroid.Tests
{
    // 009's screens, opened from a plain screen through the Android stand-in.
    public class StyleTests
    {
        /// <summary>
        /// An empty activity, only there to start controllers from.
        /// </summary>
        public class HostActivity : UIActivity
        {
        }

        public class Part
        {
            public string ID { get; set; }
            public string NAME { get; set; }
        }

        /// <summary>
        /// Starts the host, posts the controller's start on it and runs until idle, so the screen
        /// is ready to read on return.
        /// </summary>
        static UIActivity Open(Android.Framework.Core.Application.AppController controller)
        {
            Host.Start(typeof(HostActivity));
            UIActivity host = (UIActivity)Host.TopActivity;
            Host.Post(() => host.StartActivity(controller));
            Host.RunUntilIdle();
            return host;
        }

        [Fact]
        public void TreeViewPicker_SearchNarrowsItsItems()
        {
            List<Part> parts = new List<Part> { new Part { ID = "1", NAME = "Fuel pump" }, new Part { ID = "2", NAME = "Radar" }, new Part { ID = "3", NAME = "Ballast pump" } };
            // Built over parts with ID and NAME as property names; the search is expected to match
            // NAME.
            Open(new TreeViewPickerController(TreeViewPickerController.UIStyle.List, TreeViewPickerController.UISelection.Single, "ID", null, "NAME", parts));
            WaitFor("Radar");

            // 'pump' matches two of the three names, so only Radar goes.
            Type("Search", "pump");

            WaitFor("Radar", present: false);
            Assert.Contains("Fuel pump", Host.Screen());
            Assert.Contains("Ballast pump", Host.Screen());
        }

        [Fact]
        public void TextPreview_ShowsItsText()
        {
            Open(new TextPreviewController("{\n  \"Message\": \"Disk full\"\n}"));

            Assert.Contains("Disk full", Host.Screen());
            Assert.Contains("Details", Host.Screen());
        }
    }
}
