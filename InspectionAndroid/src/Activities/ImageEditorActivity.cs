/*
 * Hosts a full-screen SfImageEditor for editing a photo supplied as a Bitmap, with a Back item
 * added to its toolbar. Both that toolbar item and the system back button call Controller.Exit.
 * Saving is redirected: the editor's own save is cancelled and the edited image stream goes to
 * Controller.SaveImageFromStream. SaveImage starts this same path from code, so the controller
 * receives the result through the ImageSaving handler.
 */
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content.PM;
using Android.Framework.Core.Extension;
using Android.Graphics;
using Android.Net;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TELNORO.Style.Android.UIKit;
using InspectionAndroid.Controllers;
using InspectionAndroid.Interfaces;
using Syncfusion.SfImageEditor.Android;

namespace InspectionAndroid.Activities
{
    [Activity(Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan, ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    public class ImageEditorActivity : UIBaseActivity<ImageEditorController>, IImageEditorActivity
    {
        #region Instance member

        SfImageEditor _ImageEditor;

        public bool IsEdited { get => _ImageEditor.IsImageEdited; }

        public void SetImageFromBitmap(Bitmap bitmap) => _ImageEditor.Bitmap = bitmap;

        public void SaveImage() => _ImageEditor.Save(null, default(System.Drawing.Size));

        public override bool ViewBackPressed()
        {
            Controller.Exit();
            return false;
        }

        protected override void InitLayout()
        {
            _ImageEditor = new SfImageEditor(Activity);

            _ImageEditor.SetMatchParent();

            // Inserted at index 0 so Back is the first toolbar item; its Text is the value the
            // selection handler matches on.
            _ImageEditor.ToolbarSettings.ToolbarItems.Insert(0, new HeaderToolbarItem { Text = "Back" });

            ContentView.AddView(_ImageEditor);
        }

        protected override void InitEvent()
        {
            _ImageEditor.ToolbarSettings.ToolbarItemSelected += ToolbarSettings_ToolbarItemSelected;
            _ImageEditor.ImageSaving += ImageEditor_ImageSaving;
        }

        void ToolbarSettings_ToolbarItemSelected(object sender, ToolbarItemSelectedEventArgs e)
        {
            if (e.ToolbarItem.Text == "Back")
                Controller.Exit();
        }

        void ImageEditor_ImageSaving(object sender, ImageSavingEventArgs e)
        {
            // Cancelling stops the editor's built-in save, so the only copy made is the one the
            // controller writes from the stream.
            e.Cancel = true;

            Controller.SaveImageFromStream(e.Stream);
        }

        #endregion
    }
}
