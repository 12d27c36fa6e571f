/*
 * Pages through the documents of one DocumentManager, with a start position clamped into range.
 * Deletion and image editing are allowed only when Editable is true, ask for confirmation or open
 * ImageEditorController, and raise OnItemChanged after changing the manager. Sharing hands a file
 * through a FileProvider URI to the system chooser.
 */
namespace InspectionAndroid.Controllers
{

using InspectionAndroid.Activities;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Framework.Core.Attribute;
using Android.Framework.Core.Application;
using Android.Framework.Core.UIKit;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Style.Android;
using Xamarin.Essentials;
using File = System.IO.File;
using Path = System.IO.Path;
using System;
using InspectionAndroid.Interfaces;
using System.Reflection;

    [Navigation(typeof(MediaPreviewActivity), Plugin.DeviceInfo.Abstractions.Idiom.Phone, Plugin.DeviceInfo.Abstractions.Idiom.Tablet)]
    public class MediaPreviewController : RootController<IMediaPreviewActivity>
    {
        public DocumentManager DocumentManager { get; }
        public List<DOCUMENT> DocumentList => DocumentManager.Document;

        public int StartPosition { get; }

        public bool Editable { get; }

        public event EventHandler OnItemChanged;

        public MediaPreviewController() { }

        public MediaPreviewController(DocumentManager manager, int position = 0, bool editable = true)
        {
            DocumentManager = manager;
            // No documents gives -1. An index with no element gives 0. Example: with 3 documents,
            // position 5 becomes 0 and position 2 stays 2.
            StartPosition = DocumentList.Count == 0 ? -1 : DocumentList.ElementAtOrDefault(position) == null ? 0 : position;
            Editable = editable;
        }

        protected override void ControllerLoaded()
        {
            IActivity.MediaLoaded();
        }

        public bool HasPosition(int position)
        {
            // With 3 documents, positions 0 to 2 pass and 3 fails; -1 and an empty list always
            // fail.
            return position != -1 && DocumentList.Count != 0 && DocumentList.Count - 1 >= position;
        }

        public async void RemoveAt(int position)
        {
            // Returns without change if the index fails, the preview is read-only, or the user
            // declines.
            if (!HasPosition(position) || !Editable || !(await UIAlertDialog.AlertConfirmationAsync(MainActivity, 
                message: "Do you want to delete the selected item?"))) return;

            DocumentManager.Remove(DocumentList[position]);
            IUIActivity?.NotifyItemRemoved(position);
            OnItemChanged?.Invoke(this, EventArgs.Empty);
            // Closes the preview once the last document is deleted.
            if (DocumentList.Count == 0) UIActivity.PopOrFinishActivity();
        }

        public void EditImage(int position)
        {
            if (!HasPosition(position) || !Editable) return;
            var doc = DocumentList[position];
            // Only documents that exist and have MIME_TYPE "image" can be edited.
            if (!doc.EXISTED || doc.MIME_TYPE != "image") return;
            ImageEditorController activity = new(doc.PATH);
            activity.OnSaved += v =>
            {
                // Replace swaps the document for the saved file's path, and the index it returns
                // is the row refreshed.
                IUIActivity?.NotifyItemChanged(DocumentManager.Replace(doc, v));
                OnItemChanged?.Invoke(this, EventArgs.Empty);
            };
            UIActivity?.PushOrStartActivity(activity);
        }

        public void ShareDocument(int position)
        {
            if (!HasPosition(position)) return;
            var doc = DocumentList[position];
            if (!doc.EXISTED) return;

            ApplicationController.ConEx.Exception(() =>
            {
                Android.Net.Uri uri = AndroidX.Core.Content.FileProvider.GetUriForFile(MainActivity, AppInformation.FileProviderAuthorityId, 
                    new Java.IO.File(doc.PATH));
                Intent intent = AndroidX.Core.App.ShareCompat.IntentBuilder.From(MainActivity).SetType(doc.MIME_TYPE + "/*")
                    .SetStream(uri).Intent;
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                MainActivity.StartActivity(Intent.CreateChooser(intent, "Export"));

            }, Activity, MethodBase.GetCurrentMethod());
        }
    }

}
