/*
 * Base for a single file: its name and lowercased extension are parsed from the Uri's original
 * string at construction.
 */
using System;

namespace Platform.Environment.IO
{
    public abstract class IOFile : IOFileSystem
    {
        public IOFile(Uri uri)
        {
            Uri = uri;
            FileName = System.IO.Path.GetFileName(Uri.OriginalString);
            // The extension includes the dot, so "Photo.JPG" gives ".jpg".
            Extension = System.IO.Path.GetExtension(Uri.OriginalString)?.ToLower();
        }

        public override Uri Uri { get; }
        public override string FileName { get; }
        public override string Extension { get; }

        public abstract IODirectory Directory { get; }
    }
}
