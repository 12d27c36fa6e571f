/*
 * A video file whose media type is fixed as "video", with dimension and duration supplied by
 * subclasses.
 */
using System;
using System.Drawing;

namespace Platform.Environment.IO
{
    public abstract class IOVideoFile : IOFile
    {
        public IOVideoFile(Uri uri) : base(uri)
        {
        }

        public abstract SizeF Dimension { get; }

        public abstract TimeSpan Duration { get; }

        public sealed override string MediaType { get => "video"; }
    }
}
