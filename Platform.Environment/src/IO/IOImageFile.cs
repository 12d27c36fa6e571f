/*
 * An image file whose media type is fixed as "image", with a SizeF dimension supplied by
 * subclasses.
 */
using System;
using System.Drawing;

namespace Platform.Environment.IO
{
    public abstract class IOImageFile : IOFile
    {
        public IOImageFile(Uri uri) : base(uri)
        {
        }

        public abstract SizeF Dimension { get; }

        public sealed override string MediaType { get => "image"; }
    }
}
