/*
 * Form element in the functional style that shows a document row. It creates a
 * UIDocumentViewHolder for the row, and each bind points that holder's camera, microphone and
 * browse callbacks at this instance's virtual methods. Clicks on thumbnails are routed to
 * ImageClicked. The base bodies of these hooks do nothing. The Enabled state is pushed to the
 * holder on bind and again on an "Enabled" reload.
 */
using System;
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using Android.Widget;
using Android.Util;
using Android.Graphics;
using Android.Media;
using Android.Bluetooth;
using TELNORO.Style.Android.UIKit;
using Android.Views;
using Java.Lang;

namespace TELNORO.Style.Android.Form.Style
{
    public class FMDocument : FMData
    {
        /// <summary>
        /// Cached once and returned by ViewType; it matches the holder type that OnCreateViewHolder
        /// builds.
        /// </summary>
        private static readonly Type _ViewType = typeof(UIDocumentViewHolder);



        public override FormStyle FormStyle => FormStyle.Functional;

        protected internal override int ViewTypeId => 1;

        protected internal override Type ViewType => _ViewType;

        /// <summary>
        /// Get-only, so it is set only by the constructor.
        /// </summary>
        public virtual ApplicationController Controller { get; }



        public FMDocument(ApplicationController controller)
        {
            Controller = controller;
        }

        protected internal override UIFormDataViewHolder OnCreateViewHolder(RecyclerView view, int view_type)
        {
            return new UIDocumentViewHolder(view);
        }

        /// <summary>
        /// Handlers are reassigned on every bind, so a recycled holder calls this element's methods
        /// rather than the methods of the element it last showed. Holders of any other type are
        /// left untouched.
        /// </summary>
        protected internal override void OnBindViewHolder(UIFormRecyclerView form_view, ViewGroup parent_view, UIFormDataViewHolder view, Size size, UIPadding margin)
        {
            if (view is UIDocumentViewHolder data)
            {
                data.OnViewHolderBindingDelegate = ImageAdapter_OnViewHolderBinding;
                // The context is read from the holder's ItemView when the click happens, not when
                // the bind happens.
                data.CameraClickHandler = p => TakePhoto(data.ItemView.Context);
                data.AudioTouchHandler = (s, e) => AudioRecord((View)s, e);
                data.BrowseClickHandler = p => BrowseFile(data.ItemView.Context);
                data.Enabled = Enabled;
            }
        }

        /// <summary>
        /// The direct cast expects the holder made by OnCreateViewHolder. This method returns false
        /// in every case; the only change it applies is copying Enabled when the context is
        /// "Enabled".
        /// </summary>
        protected internal override bool ShouldReloadViewHolder(UIFormRecyclerView form_view, UIFormDataViewHolder view, FormViewContext context)
        {
            var data = (UIDocumentViewHolder)view;
            if (context == "Enabled")
            {
                data.Enabled = Enabled;
            }
            return false;
        }


        /// <summary>
        /// Runs for each thumbnail the inner adapter binds. The cast holds because
        /// UIDocumentViewHolder's inner adapter only creates UIImageFormViewHolder instances. Each
        /// click passes that thumbnail's position.
        /// </summary>
        private void ImageAdapter_OnViewHolderBinding(RecyclerView.ViewHolder view, int position)
        {
            var data = (UIImageFormViewHolder)view;
            data.ItemClickHandler = (p) => ImageClicked(p);
        }




        public virtual async void TakePhoto(Context context)
        {
        }

        public virtual void AudioRecord(View view, View.TouchEventArgs e)
        {
        }

        public virtual async void BrowseFile(Context context)
        {

        }

        protected virtual void ImageClicked(int position)
        {

        }

    }
}
