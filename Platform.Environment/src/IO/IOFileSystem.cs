/*
 * Common base for files and directories, declaring metadata, stream and lifecycle members that
 * subclasses implement. It also supplies separator-trimming helpers, which PathCombine uses so
 * that Path.Combine joins segments instead of restarting at a rooted one. It adds conversions to
 * Uri and string as well.
 */
using System;
using System.IO;
using System.Linq;

namespace Platform.Environment.IO
{
    public abstract class IOFileSystem
    {
        public abstract IFileSystemInitiator Initiator { get; }

        public abstract Uri Uri { get; }
        public abstract string FileName { get; }
        public abstract string Extension { get; }
        public abstract string MediaType { get; }
        public abstract long Length { get; }
        public abstract bool Exists { get; }

        public abstract DateTime CreationTime { get; }
        public abstract DateTime CreationTimeUtc { get; }
        public abstract DateTime LastAccessTime { get; }
        public abstract DateTime LastAccessTimeUtc { get; }
        public abstract DateTime LastWriteTime { get; }
        public abstract DateTime LastWriteTimeUtc { get; }

        public abstract Stream GetReadStream();

        public abstract Stream GetWriteStream();

        public abstract void Create();

        public abstract void Delete();

        public abstract void Refresh();

        public abstract void MoveTo(IOFileSystem destination);

        public abstract void CopyTo(IOFileSystem destination);

        //Path Operation
        public string TrimStartOfPath(string path)
        {
            //Strip leading "\" or "/" characters until the path starts without them.
            while (path?.FirstOrDefault() is '\\' or '/') path = path.TrimStart('\\').TrimStart('/');
            return path;
        }

        public string TrimEndOfPath(string path)
        {
            //Strip trailing "\" or "/" characters until the path ends without them.
            while (path?.LastOrDefault() is '\\' or '/') path = path.TrimEnd('\\').TrimEnd('/');
            return path;
        }

        /// <summary>
        /// The first path keeps its leading root, while later segments lose both leading and
        /// trailing separators so Path.Combine does not discard earlier parts. For example,
        /// ("/data/", "/img/", "a.png") joins "/data", "img" and "a.png" with the platform
        /// separator.
        /// </summary>
        public string PathCombine(string path, params string[] paths) => System.IO.Path.Combine(new[] { TrimEndOfPath(path) }.Concat(paths.Select(x => TrimEndOfPath(TrimStartOfPath(x)))).ToArray());

        public Uri UriAppendPath(Uri uri, string path)
        {
            // Rebuilds from OriginalString and replaces only the path, so scheme, host and query
            // stay as parsed.
            System.UriBuilder builder = new(uri.OriginalString);
            builder.Path = PathCombine(builder.Path, path);
            return builder.Uri;
        }

        public override String ToString() => this.Uri.AbsoluteUri;

        public static implicit operator Uri(IOFileSystem file) => file.Uri;
        /// <summary>
        /// Uses OriginalString, unlike ToString, which gives the normalized AbsoluteUri.
        /// </summary>
        public static implicit operator String(IOFileSystem file) => file.Uri.OriginalString;
    }
}
