/*
 * Shows one image file for editing and writes the edited result to a separate path.
 * ControllerLoaded decodes ImagePath into the activity, or alerts and closes if the file is
 * absent. SaveImageFromStream copies the stream to a temporary path, reports that path through
 * OnSaved and closes. Exit asks whether to save only when the activity reports edits.
 */
using Android.Content;
using Android.Framework.Core.Attribute;
using Android.Graphics;
using TELNORO.Mobile.Inspection;
using TELNORO.Style.Android;
using InspectionAndroid.Activities;
using System;
using System.IO;
using System.Reflection;
using Android.Framework.Core.UIKit;
using InspectionAndroid.Interfaces;

namespace InspectionAndroid.Controllers
{
    [Navigation(typeof(ImageEditorActivity), Plugin.DeviceInfo.Abstractions.Idiom.Phone, 
        Plugin.DeviceInfo.Abstractions.Idiom.Tablet)]
    public class ImageEditorController : RootController<IImageEditorActivity>
    {
        public string ImagePath { get; }

        public event Action<string> OnSaved;

        public ImageEditorController(string path)
        {
            ImagePath = path;
        }

        protected override async void ControllerLoaded()
        {
            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                // If the file is missing, the alert's button closes the screen, so the editor
                // never stays open without an image.
                if (File.Exists(ImagePath)) IActivity?.SetImageFromBitmap(await BitmapFactory.DecodeFileAsync(ImagePath));
                else UIAlertDialog.ShowAlert(MainActivity, null, ImagePath + " is not found", (s, e) => UIActivity?.PopOrFinishActivity());
            }, Activity, MethodBase.GetCurrentMethod());
        }

        public async void SaveImageFromStream(Stream stream)
        {
            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                // The copy goes to the path DocumentManager.GetTempPath derives from ImagePath,
                // and that path, not ImagePath, is passed to OnSaved subscribers.
                var path = DocumentManager.GetTempPath(ImagePath);
                using (var file = File.Create(path)) await stream.CopyToAsync(file);
                OnSaved?.Invoke(path);
                UIActivity?.PopOrFinishActivity();
            }, Activity, MethodBase.GetCurrentMethod());
        }

        public async void Exit()
        {
            // When edits exist and the user confirms, the screen is not closed here; the
            // activity's SaveImage is asked to save. Declining, or having no edits, closes at
            // once.
            if ((IActivity?.IsEdited ?? false) && await UIAlertDialog.AlertConfirmationAsync(MainActivity,
                    message: "Do you want to save the changes?")) IActivity?.SaveImage();
            else UIActivity?.PopOrFinishActivity();
        }
    }
}
