/*
 * Extension methods that load an app resource either as a decoded Bitmap or as raw bytes. The byte
 * and stream variants copy the opened raw resource stream into an in-memory buffer.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using System.IO;

namespace Android.Framework.Core.Extension
{
    public static class AndroidBitmap
    {
        public static Bitmap DecodeResource(this Context context, int id)
        {
            return BitmapFactory.DecodeResource(context.Resources, id);
        }

        /// <summary>
        /// After CopyTo the returned stream is positioned at its end, so callers must reset
        /// Position before reading it. The caller owns and disposes the stream.
        /// </summary>
        public static MemoryStream ToMemoryStreamFromResource(this Resources resource, int id)
        {
            using (var inputStream = resource.OpenRawResource(id))
            {
                var stream = new MemoryStream();

                inputStream.CopyTo(stream);

                return stream;
            }
        }

        public static byte[] ToByteFromResource(this Resources resource, int id)
        {
            using (var ms = new MemoryStream())
            {
                using (var stream = resource.OpenRawResource(id))
                {
                    stream.CopyTo(ms);

                    return ms.ToArray();
                }
            }
        }
    }
}
