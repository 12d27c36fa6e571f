/*
 * Base for a directory node: it takes its name from the Uri, fixes its extension and media type,
 * and refuses read or write streams. Listing, creation and navigation are left to subclasses.
 * Enumeration and total size are built on top of the results of their GetAllFiles and GetFiles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;

namespace Platform.Environment.IO
{
    public abstract class IODirectory : IOFileSystem, IEnumerable<IOFileSystem>
    {
        public override Uri Uri { get; }
        public override string FileName { get; }
        /// <summary>
        /// Sealed, so every directory reports ".dir" as its extension whatever its name.
        /// </summary>
        public sealed override string Extension { get => ".dir"; }
        public sealed override string MediaType { get => "directory"; }
        public IODirectory(Uri uri)
        {
            Uri = uri;
            // Path.GetFileName returns the last segment, so a Uri ending in a separator gives an
            // empty name.
            FileName = System.IO.Path.GetFileName(Uri.OriginalString);
        }
        /// <summary>
        /// A directory has no byte content, so both stream methods throw NotSupportedException.
        /// </summary>
        public override Stream GetReadStream() { throw new NotSupportedException(); }

        public override Stream GetWriteStream() { throw new NotSupportedException(); }

        /// <summary>
        /// Sums Length over every file found recursively, and BigInteger keeps the total from
        /// overflowing long. The cost grows with the size of the whole subtree.
        /// </summary>
        public virtual BigInteger GetLength()
        {
            BigInteger length = 0;
            foreach (IOFile file in GetFiles("*",SearchOption.AllDirectories)) length += file.Length;
            return length;
        }

        public abstract IODirectory Parent { get; }

        public abstract IODirectory GetDirectoryFromAppendPath(string path);

        public abstract IOFile GetFileFromAppendPath(string path);

        public abstract IODirectory CreateDirectoryFromName(string name);

        public abstract IODirectory CreateTempDirectory();

        public abstract IOFile CreateFileFromFileName(string filename);

        public abstract IOFile CreateFileFromFileNameWithTempDirectory(string filename);

        public abstract IOFile CreateTempFileFromExtension(string extension);

        public abstract IOFile CreateTempFileFromExtensionWithTempDirectory(string extension);

        public abstract IEnumerable<IODirectory> GetDirectories();

        public abstract IEnumerable<IODirectory> GetDirectories(string search_pattern);

        public abstract IEnumerable<IODirectory> GetDirectories(string search_pattern, SearchOption option);

        public abstract IEnumerable<IOFile> GetFiles();

        public abstract IEnumerable<IOFile> GetFiles(string search_pattern);

        public abstract IEnumerable<IOFile> GetFiles(string search_pattern, SearchOption option);

        public abstract IEnumerable<IOFileSystem> GetAllFiles();

        public abstract IEnumerable<IOFileSystem> GetAllFiles(string search_pattern);

        public abstract IEnumerable<IOFileSystem> GetAllFiles(string search_pattern, SearchOption option);

        /// <summary>
        /// Enumerating a directory yields only its immediate children, files and directories alike,
        /// through GetAllFiles with "*".
        /// </summary>
        public virtual IEnumerator<IOFileSystem> GetEnumerator() => GetAllFiles("*", SearchOption.TopDirectoryOnly).GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
