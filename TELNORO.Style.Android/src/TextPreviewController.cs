/*
 * Shows a titled text in full on a screen of its own. The controller only carries Title and Text,
 * both fixed by its constructor. The Navigation attribute pairs it with TextPreviewActivity on
 * tablets and phones, and the activity reads Controller.Title in InitNavigation and
 * Controller.Text in InitLayout. The text sits in one label inside a scroll view that fills the
 * content view, so text longer than the screen scrolls.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Framework.Core.Attribute;
using Android.Framework.Core.Extension;
using Android.Views;
using Android.Widget;
using TELNORO.Style.Android.UIKit;
using Plugin.DeviceInfo.Abstractions;

namespace TELNORO.Style.Android
{
    /// <summary>
    /// Shows a text in full, e.g. the details of an error (the error alert's "View Details" opens it
    /// with the exception as indented JSON).
    /// </summary>
    [Navigation(typeof(TextPreviewActivity), Idiom.Tablet, Idiom.Phone)]
    public class TextPreviewController : ApplicationController
    {
        #region Properties
        public String Title { get; }

        public String Text { get; }
        #endregion

        #region Constructor
        /// <summary>
        /// Without a title, the screen is headed "Details".
        /// </summary>
        public TextPreviewController(String text) : this("Details", text)
        {
        }

        public TextPreviewController(String title, String text)
        {
            Title = title;
            Text = text;
        }
        #endregion

        /// <summary>
        /// The listed configuration changes, among them orientation, screen size, locale and font
        /// scale, go to the running activity instead of recreating it, so the layout built in
        /// InitLayout is kept.
        /// </summary>
        [Activity(Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden, ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale)]
        public class TextPreviewActivity : UIBaseNavigationActivity<TextPreviewController>
        {
            #region UI Component
            private ScrollView _TextContainer;
            private UITextLabel _TextLabel;
            #endregion

            #region Initialization
            protected override void InitNavigation()
            {
                TitleText = Controller.Title;
            }

            protected override void InitLayout()
            {
                _TextContainer = new ScrollView(Activity);
                _TextLabel = new UITextLabel(Activity);

                _TextContainer.SetMatchParent();
                // The label's height wraps its text, so it may grow taller than the screen, and
                // the scroll view around it, which takes a single child, scrolls it.
                _TextLabel.SetWidthMatchParentHeightWrapContent();
                _TextLabel.SetDpPadding(UITheme.Size.Content.PaddingX, UITheme.Size.Content.PaddingY);
                UIThemeFont.FontDefault(_TextLabel, UITheme.TextSize.Content.Text);
                _TextLabel.SetTextColor(UITheme.Color.Content.Text);
                _TextLabel.Text = Controller.Text;

                _TextContainer.AddView(_TextLabel);
                ContentView.AddView(_TextContainer);
            }
            #endregion
        }
    }
}
