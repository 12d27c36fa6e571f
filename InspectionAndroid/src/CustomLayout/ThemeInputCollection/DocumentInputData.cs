/*
 * Holds the attached documents for one input row, lets the user add items by camera, audio
 * recording or file browsing, and opens a preview when a thumbnail is tapped. Binding wires the
 * row holder to the DocumentManager: item ids, thumbnail binding and the document count all read
 * from its Document list. The three button handlers feed new files through
 * DocumentManager.AddAsync. Each add, and each change reported by the preview, raises a view
 * change named "ImageClicked" so listeners can rebind the row and pick up the new count. The add
 * paths route their errors through ApplicationController.ConEx with the current context and
 * method.
 */
using Android.Framework.Core;
using Android.Framework.Core.Application;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Common.Encryption.V2;
using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Mobile.Infrastructure;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using FFImageLoading.Extensions;
using InspectionAndroid.Controllers;
using InspectionAndroid.CustomLayout.CustomRecyclerViewHolder;
using Java.Lang;
using Java.Util.Concurrent;
using Plugin.Media.Abstractions;
using System;
using System.Linq;
using Xamarin.Essentials;
using Exception = System.Exception;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    public class DocumentInputData : InputData
    {
        public virtual RootController Controller
        {
            get;
        }

        private DocumentManager _DocumentManager = new DocumentManager();
        public virtual DocumentManager DocumentManager
        {
            get => _DocumentManager;
            // Replacing the manager raises both view and input events; the field starts as a new
            // empty manager.
            set => OnPropertyChanged(nameof(DocumentManager), _DocumentManager = value);
        }

        public override int ItemTypeId => 31;

        public DocumentInputData(RootController controller)
        {
            Controller = controller;
        }

        public override UIInputViewHolder OnCreateViewHolder(ViewGroup view)
        {
            return new UIDocumentInputViewHolder(view as RecyclerView);
        }

        public override void OnViewHolderBinding(RecyclerView.ViewHolder view, string property_name)
        {
            var holder = view as UIDocumentInputViewHolder;

            // Item ids come from each document's HASH_CODE and serve as the strip's stable ids.
            holder.GetItemIdDelegate = (p) => _DocumentManager.Document[p].HASH_CODE;
            holder.OnViewHolderBindingDelegate = ImageAdapter_OnViewHolderBinding;

            holder.CameraClickHandler = (p) => TakePhoto(holder.ItemView.Context);
            holder.AudioTouchHandler = (s, e) => AudioRecord(s as View, e);
            holder.BrowseClickHandler = (p) => BrowseFile(holder.ItemView.Context);

            // A null manager shows zero thumbnails here instead of throwing.
            holder.Count = DocumentManager?.Document.Count ?? 0;
            holder.Enabled = Enabled;
        }

        private void ImageAdapter_OnViewHolderBinding(RecyclerView.ViewHolder view, int position)
        {
            var v = view as UIImageFrameViewHolder;

            // position indexes Document directly, so it must stay below the count last given to
            // the holder.
            var doc_item = _DocumentManager.Document[position];

            v.ItemClickHandler = (p) => ImageClicked(p);
            v.SetImage(doc_item, doc_item.THUMBNAIL_LOW);
        }

        protected virtual void ImageClicked(int position)
        {
            // The preview shares this manager and starts at the tapped position. Its change
            // reports refresh the row through the same "ImageClicked" signal that the add paths
            // use.
            var pre = new MediaPreviewController(_DocumentManager, position, Enabled);
            pre.OnItemChanged += (s, e) => OnViewPropertyChanged("ImageClicked");

            Controller.UIActivity?.PushOrStartActivity(pre);
        }

        public virtual async void TakePhoto(Android.Content.Context context)
        {
            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                // context must implement IUIActivity, and the cast sits inside the guarded block.
                // Only an Android Uri result adds a file; null or any other result adds nothing.
                if (await RootController.CameraAsync((IUIActivity)context) is Android.Net.Uri uri)
                {
                    await DocumentManager.AddAsync(null, UriParse.GetPath(context, uri), null);
                    OnViewPropertyChanged("ImageClicked");
                }
            }, context, System.Reflection.MethodBase.GetCurrentMethod());
        }

        public virtual void AudioRecord(View view, View.TouchEventArgs e)
        {
            // The recorder writes to a fresh temp path ending in .m4a and calls back with the
            // recording, which is then added the same way as a photo.
            UIAudioRecorderDialog.StartAudioRecorder(view, e, DocumentManager.GetTempPath(".m4a"), (p) =>
            {
                ApplicationController.ConEx.Exception(async () =>
                {
                    await DocumentManager.AddAsync(null, UriParse.GetPath(view.Context, p), null);
                    OnViewPropertyChanged("ImageClicked");
                }, view.Context, System.Reflection.MethodBase.GetCurrentMethod());
            });
        }

        public virtual async void BrowseFile(Android.Content.Context context)
        {
            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                // A zero-length result means nothing was picked, so the method returns before any
                // loading indicator is shown.
                FileResult[] files = await RootController.GetFileContentAsync((IUIActivity)context, "*/*", true);
                if (files.Length == 0)
                    return;

                // Each FullPath is wrapped in a Uri and read back through Uri.Path in AddDocument,
                // which for a plain path such as /a/b.pdf gives that same path.
                AddDocument(context, files.Select(x => Android.Net.Uri.Parse(x.FullPath)).ToArray());
            }, context, System.Reflection.MethodBase.GetCurrentMethod());
        }

        protected virtual async void AddDocument(Android.Content.Context context, params Android.Net.Uri[] uri)
        {
            // Null uris are dropped first, so an all-null call returns before the loading
            // indicator appears.
            uri = uri.Where(x => x != null).ToArray();

            if (uri.Length == 0)
                return;

            Controller.TELNOROIndicator.ShowLoading();

            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                // Files are added one at a time in order, and a single refresh follows the whole
                // batch rather than one per file.
                foreach (var v in uri)
                    await DocumentManager.AddAsync(null, v.Path, null);

                OnViewPropertyChanged("ImageClicked");

            }, context, System.Reflection.MethodBase.GetCurrentMethod());

            Controller.TELNOROIndicator.Hide();
        }

        public static implicit operator DocumentManager(DocumentInputData data) => data.DocumentManager;
    }
}
