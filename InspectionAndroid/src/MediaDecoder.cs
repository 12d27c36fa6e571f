/*
 * Android implementation of the shared media decoder interface. Resolution and video frame queries
 * pass straight to the framework decoder. The other methods write media to disk: scaled image
 * copies, raw files, a PNG of a PDF, and a PDF made from HTML. Media arrives as IDisposable and is
 * either an Android Bitmap or a Stream; only objects created here are disposed here.
 */
using Android.App;
using Android.OS;
using Android.Graphics;
using System.Drawing;
using System;
using System.IO;
using System.Threading.Tasks;
using Syncfusion.SfPdfViewer.Android;
using TELNORO.Mobile.Inspection;
using Xamarin.Essentials;
using TELNORO.Common.Utilities.Service;
using Application = Android.App.Application;
using Bitmap = Android.Graphics.Bitmap;
using Path = System.IO.Path;

namespace InspectionAndroid
{
    public class MediaDecoder : TELNORO.Mobile.Inspection.Utilities.IMediaDecoder
    {
        public Size GetImageResolution(string path)
        {
            return Android.Framework.Core.Application.MediaDecoder.GetImageResolution(path);
        }
        public Size GetVideoResolution(string path)
        {
            return Android.Framework.Core.Application.MediaDecoder.GetVideoResolution(path);
        }
        public IDisposable GetVideoFrame(string path, float multiplier)
        {
            return Android.Framework.Core.Application.MediaDecoder.GetVideoFrame(path, multiplier);
        }
        /// <summary>
        /// pixel and destination are parallel arrays, so pixel[i] sets the size written to
        /// destination[i], and destination needs at least as many entries as pixel.
        /// </summary>
        public void SaveImage(IDisposable source, int[] pixel, string[] destination)
        {
            bool stream = source is Stream;
            Bitmap base_image = stream ? BitmapFactory.DecodeStream((Stream)source) : (Bitmap)source;
            for (int i = 0; i < pixel.Length; i++)
            {
                Size size = SizeScale.Rescale(pixel[i], base_image.Width, base_image.Height);
                Bitmap thumbnail = Bitmap.CreateScaledBitmap(base_image, size.Width, size.Height, true);
                try
                {
                    // Only a ".png" extension, in any case, gives PNG; any other extension, or
                    // none, gives JPEG at quality 100.
                    string extension = Path.GetExtension(destination[i])?.ToLower();
                    Android.Framework.Core.Application.MediaDecoder.Save(thumbnail, destination[i], extension == ".png" ? Bitmap.CompressFormat.Png : Bitmap.CompressFormat.Jpeg, 100);
                }
                finally
                {
                    // CreateScaledBitmap can return the source bitmap itself when the size is
                    // unchanged, and disposing it then would break the later iterations.
                    if (!thumbnail.Equals(base_image))
                    {
                        thumbnail.Dispose();
                    }
                }
            }
            // A bitmap decoded from the stream is owned here and freed; a Bitmap passed in is left
            // to the caller.
            if (stream)
            {
                base_image.Dispose();
            }
        }
        public void CreateFile(IDisposable source, string path)
        {
            using (FileStream writer = File.Create(path))
            {
                // A source that is neither a Bitmap nor a Stream leaves an empty file at path.
                if (source is Bitmap bitmap)
                {
                    bitmap.Compress(Path.GetExtension(path)?.ToLower() == ".png" ? Bitmap.CompressFormat.Png : Bitmap.CompressFormat.Jpeg, 100, writer);
                }
                else if (source is Stream stream)
                {
                    // Copies from the stream's current position, so a stream already read to its
                    // end gives an empty file.
                    stream.CopyTo(writer);
                }
            }
        }
        public Task<string> PdfToImageAsync(Stream stream)
        {
            // Rewinds so the viewer loads the whole document even if the stream was read before.
            stream.Position = 0;
            // A GUID name keeps each call's PNG from overwriting earlier output in the temp
            // folder.
            string output = DocumentManager.GetTempPath(Guid.NewGuid().ToString().ToUpper() + ".png");
            using (SfPdfViewer viewer = new SfPdfViewer(Application.Context))
            {
                viewer.LoadDocument(stream);
                using (FileStream writer = File.Create(output))
                using (Stream data = viewer.ExportAsImage(0, 2))
                {
                    // The exported image stream is rewound before copying so the file gets all of
                    // it.
                    data.Position = 0;
                    data.CopyTo(writer);
                }
            }
            // All the work runs synchronously, and the path is returned in an already completed
            // task.
            return Task.FromResult(output);
        }
        public async Task HtmlToPdfFromFileAsync(int width, int height, string file, string output)
        {
            // The conversion writes to a temp PDF first, and only the finished file is then copied
            // to output.
            string temp_output = DocumentManager.GetTempPath(".pdf");
            await Android.Framework.Core.Application.PdfConvertor.HtmlToPdfFromFileAsync(width, height, file, temp_output);
            await Android.Framework.Core.Application.IOFile.CopyAsync(temp_output, output);
        }
    }
}
