/*
 * Static helpers that encode bitmaps to streams or files, read image dimensions without decoding
 * pixels, rescale images, and read video size or frames through MediaMetadataRetriever. Each video
 * helper comes in two forms. The path overloads create, feed and dispose their own retriever. The
 * retriever overloads expect the caller to have set the data source already, and the caller keeps
 * ownership of it.
 */
using Android.Graphics;
using Android.Media;
using System.IO;
using Android.Content.Res;
using Size = System.Drawing.Size;

namespace Android.Framework.Core.Application {
    public static class MediaDecoder {
        /// <summary>
        /// Compress writes into the stream, so Position is left after the encoded bytes; seek back
        /// to 0 before reading it. Android takes quality as 0–100, and some formats ignore it.
        /// </summary>
        public static MemoryStream ToMemoryStream (this Bitmap bitmap, Bitmap.CompressFormat format, int quality) {
            MemoryStream stream = new MemoryStream();
            bitmap.Compress(format, quality, stream);
            return stream;
        }

        public static bool Save (this Bitmap bitmap, string path, Bitmap.CompressFormat format, int quality) {
            // File.Create replaces any existing file. The result is Compress's own success flag,
            // and the file is closed on return.
            using (FileStream stream = File.Create(path)) {
                return bitmap.Compress(format, quality, stream);
            }
        }

        public static Size GetImageResolution (string path) {
            // InJustDecodeBounds makes DecodeFile fill only OutWidth and OutHeight, allocating no
            // pixel memory; its return value is discarded.
            var options = new BitmapFactory.Options { InJustDecodeBounds = true };
            BitmapFactory.DecodeFile(path, options);

            return new Size(options.OutWidth, options.OutHeight);
        }

        public static Bitmap ImageRescale (string path, Size size) {
            // The whole image is decoded at full size first, then scaled with filtering to exactly
            // Width×Height, so the aspect ratio is not kept.
            return Bitmap.CreateScaledBitmap(BitmapFactory.DecodeFile(path, new BitmapFactory.Options()), size.Width, size.Height, true);
        }

        public static Size GetVideoResolution (MediaMetadataRetriever retriever) {
            // ExtractMetadata returns text, so int.Parse throws when the key is missing or the
            // text is not numeric.
            return new Size(int.Parse(retriever.ExtractMetadata(MetadataKey.VideoWidth)),
            int.Parse(retriever.ExtractMetadata(MetadataKey.VideoHeight)));
        }

        public static Size GetVideoResolution (string path) {
            using (MediaMetadataRetriever retriever = new MediaMetadataRetriever()) {
                retriever.SetDataSource(path);
                return new Size(
                int.Parse(retriever.ExtractMetadata(MetadataKey.VideoWidth)),
                int.Parse(retriever.ExtractMetadata(MetadataKey.VideoHeight)));
            }
        }

        public static Bitmap GetVideoFrame (MediaMetadataRetriever retriever, float multiplier) {
            // Duration is in milliseconds and GetFrameAtTime takes microseconds. For example,
            // 10000 ms × 0.5 gives 5000, and ×1000 gives 5,000,000 µs. The cast truncates before
            // scaling.
            var duration = long.Parse(retriever.ExtractMetadata(MetadataKey.Duration));
            return retriever.GetFrameAtTime((long)(duration * multiplier) * 1000);
        }

        public static Bitmap GetVideoFrame (string path, float multiplier) {
            using (MediaMetadataRetriever retriever = new MediaMetadataRetriever()) {
                retriever.SetDataSource(path);
                var duration = long.Parse(retriever.ExtractMetadata(MetadataKey.Duration));
                return retriever.GetFrameAtTime((long)(duration * multiplier) * 1000);
            }
        }

        public static Bitmap GetVideoFrameAtTime (MediaMetadataRetriever retriever, long time) {
            // time is passed through unchanged, so it must already be in microseconds.
            return retriever.GetFrameAtTime(time);
        }

        public static Bitmap GetVideoFrameAtTime (string path, long time) {
            using (MediaMetadataRetriever retriever = new MediaMetadataRetriever()) {
                retriever.SetDataSource(path);
                return retriever.GetFrameAtTime(time);
            }
        }
    }
}
