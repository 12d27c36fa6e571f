/*
 * Wraps a folder path and makes subfolders under it, creating each on disk before returning a
 * wrapper for it.
 */
using System;
using System.IO;
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Mobile.Infrastructure.Application
{
	public class IODirectory
	{
		public string Path { get; }
		public bool Existed => Directory.Exists(Path);

		public IODirectory(string path)
		{
			this.Path = path;
		}

		public string CreateFileFromExtension(string extension)
		{
            Directory.CreateDirectory(Guid.NewGuid().ToString().ToUpper());
            return null;
		}

		public IODirectory CreateDirectory()
		{
			// Subfolder names are upper-case GUIDs, so each call gets a new folder name.
			var dir = Path.PathCombine(Guid.NewGuid().ToString().ToUpper());
			Directory.CreateDirectory(dir);
			return new IODirectory(dir);
		}

		public IODirectory CreateDirectoryFromPathCombine(params string[] path_args)
		{
			var dir = Path.PathCombine(path_args);
			// Directory.CreateDirectory creates missing parents and leaves an existing folder as
			// it is, so calling this again returns a wrapper for the same folder.
			Directory.CreateDirectory(dir);
			return new IODirectory(dir);
		}

		public void Clean()
		{
			// Deletes the folder with all its contents and recreates it empty; Directory.Delete
			// throws if the folder does not exist.
			Directory.Delete(Path, true);
			Directory.CreateDirectory(Path);
		}

		public static explicit operator string(IODirectory dir) => dir.Path;
	}
}
