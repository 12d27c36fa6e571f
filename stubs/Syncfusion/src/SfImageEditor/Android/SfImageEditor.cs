// Stand-in for Syncfusion.SfImageEditor.Android.SfImageEditor (Syncfusion SfImageEditor for
// Xamarin.Android): an image editor view holding the bitmap it shows and its toolbar. Nothing is
// drawn, and it has no editing tools, so no edit is ever made (IsImageEdited stays false). Its
// toolbar's items are its child views (see ToolbarSettings); the editor's own header item "Save"
// saves the image.
// Save raises ImageSaving with the image encoded (PNG when the file type asked for is "png", else
// JPEG; scaled to the size asked for unless it is empty) in a stream at its start, which stays open
// for the handler; unless the handler cancels, the editor then writes the image itself into the
// device's Pictures folder.
using System;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace Syncfusion.SfImageEditor.Android
{
    public class SfImageEditor : FrameLayout
    {
        Bitmap _bitmap;

        public SfImageEditor(Context context) : base(context)
        {
            ToolbarSettings = new ToolbarSettings(this);
            RefreshToolbar();
        }

        public event EventHandler<ImageSavingEventArgs> ImageSaving;

        public ToolbarSettings ToolbarSettings { get; }

        /// <summary>
        /// The image shown; a new one starts unedited.
        /// </summary>
        public Bitmap Bitmap
        {
            get => _bitmap;
            set
            {
                _bitmap = value;
                IsImageEdited = false;
            }
        }

        public bool IsImageEdited { get; private set; }

        public void Save(string fileType = null, System.Drawing.Size size = default(System.Drawing.Size))
        {
            if (_bitmap == null)
            {
                return;
            }
            bool png = string.Equals(fileType, "png", StringComparison.OrdinalIgnoreCase);
            var image = size.IsEmpty ? _bitmap : Bitmap.CreateScaledBitmap(_bitmap, size.Width, size.Height, true);
            var stream = new MemoryStream();
            image.Compress(png ? Bitmap.CompressFormat.Png : Bitmap.CompressFormat.Jpeg, 100, stream);
            stream.Position = 0;

            var args = new ImageSavingEventArgs(stream);
            ImageSaving?.Invoke(this, args);
            if (args.Cancel)
            {
                return;
            }
            string folder = Directory.CreateDirectory(System.IO.Path.Combine(global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "Pictures")).FullName;
            string path = System.IO.Path.Combine(folder, "ImageEditor_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + (png ? ".png" : ".jpg"));
            using (var file = File.Create(path))
            {
                image.Compress(png ? Bitmap.CompressFormat.Png : Bitmap.CompressFormat.Jpeg, 100, file);
            }
        }

        /// <summary>
        /// Makes the views of the toolbar's items afresh: a tap on one raises ToolbarItemSelected; the
        /// editor's own "Save" then saves.
        /// </summary>
        internal void RefreshToolbar()
        {
            RemoveAllViews();
            foreach (var item in ToolbarSettings.ToolbarItems)
            {
                var view = new ToolbarItemView(Context) { Text = item.Text };
                view.Click += (sender, e) =>
                {
                    ToolbarSettings.OnToolbarItemSelected(item);
                    if (item == ToolbarSettings.SaveItem)
                    {
                        Save();
                    }
                };
                AddView(view);
            }
        }

        /// <summary>
        /// The view of one toolbar item.
        /// </summary>
        sealed class ToolbarItemView : Button
        {
            public ToolbarItemView(Context context) : base(context)
            {
            }
        }
    }
}
