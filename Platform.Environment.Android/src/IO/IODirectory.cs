/*
 * Wraps one device directory around a cached DirectoryInfo and builds child paths through the
 * shared initiator, so every directory or file it hands out is an Android wrapper. Helper methods
 * create a named or GUID-named subdirectory, or a file inside this directory or inside a fresh
 * temporary subdirectory, and each one is created only when it does not yet exist. Listing methods
 * wrap each DirectoryInfo or FileInfo that .NET returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Platform.Environment.IO;

namespace Platform.Environment.Android.IO
{
	public class IODirectory : Environment.IO.IODirectory
	{
		public override IFileSystemInitiator Initiator => FileSystemInitiator.Instance;
		/// <summary>
		/// A directory reports no size of its own here, and its contents are not summed.
		/// </summary>
		public override long Length => 0;
		public override bool Exists => Info.Exists;
		public override DateTime CreationTime => Info.CreationTime;
		public override DateTime CreationTimeUtc => Info.CreationTimeUtc;
		public override DateTime LastAccessTime => Info.LastAccessTime;
		public override DateTime LastAccessTimeUtc => Info.LastAccessTimeUtc;
		public override DateTime LastWriteTime => Info.LastWriteTime;
		public override DateTime LastWriteTimeUtc => Info.LastWriteTimeUtc;
		public override Environment.IO.IODirectory Parent => new IODirectory(new Uri(Info.Parent.FullName));
		
		protected DirectoryInfo Info { get; }
		
		public IODirectory(Uri uri) : base(new Uri(uri.OriginalString.Replace("file://", "")))
		{ 
			Info = new DirectoryInfo(Uri.OriginalString);
		}
		public IODirectory(DirectoryInfo info) : base(new Uri(info.FullName))
		{
			Info = info;
		}
		
		#region IOFileSystem implementation
		
		public override void Create()
		{
			Info.Create();
			Refresh();
		}
		public override void Delete()
		{
			// The true argument deletes all contents as well, so a non-empty directory is removed
			// rather than rejected.
			Info.Delete(true);
			Refresh();
		}
		public override void Refresh() => Info.Refresh();
		/// <summary>
		/// Moving works only between two Android directories. Any other kind of destination is
		/// refused first, then a directory from another implementation, before DirectoryInfo.MoveTo
		/// renames the folder on disk.
		/// </summary>
		public override void MoveTo(IOFileSystem destination)
		{
			if (!(destination is Environment.IO.IODirectory))
				throw new IOException("Unable move to an non-directory type.");

			if (!(destination is IODirectory))
				throw new IOException("Unable move to another file system.");

			// DirectoryInfo.MoveTo needs the destination path not to exist yet, or it throws an
			// IOException.
			Info.MoveTo(destination.Uri.OriginalString);
			Refresh();
			destination.Refresh();
		}
		public override void CopyTo(IOFileSystem destination) => throw new NotSupportedException();
		
		#endregion

		#region IODirectory implementation
		/// <summary>
		/// Children are resolved through Initiator, so the result for the appended path is one of
		/// this project's Android types.
		/// </summary>
		public override Environment.IO.IODirectory GetDirectoryFromAppendPath(string path) => Initiator.GetDirectoryFromUri(UriAppendPath(Uri, path));
		public override Environment.IO.IOFile GetFileFromAppendPath(string path) => Initiator.GetFileFromUri(UriAppendPath(Uri, path));
		/// <summary>
		/// An existing directory of that name is returned untouched, so calling this twice gives
		/// the same folder without error.
		/// </summary>
		public override Environment.IO.IODirectory CreateDirectoryFromName(string name)
		{
			var directory = Initiator.GetDirectoryFromUri(UriAppendPath(Uri, name));
			if (!directory.Exists)
			{
				directory.Create();
			}

			return directory;
		}
		/// <summary>
		/// A new GUID string names the folder, so each call makes a separate directory.
		/// </summary>
		public override Environment.IO.IODirectory CreateTempDirectory()
		{
			return CreateDirectoryFromName(Guid.NewGuid().ToString());
		}
		public override Environment.IO.IOFile CreateFileFromFileName(string file_name)
		{
			var file = Initiator.GetFileFromUri(UriAppendPath(Uri, file_name));
			if (!file.Exists)
			{
				file.Create();
			}
			
			return file;
		}
		/// <summary>
		/// Each call makes its own temporary directory first, so two calls with the same file name
		/// give two separate files.
		/// </summary>
		public override Environment.IO.IOFile CreateFileFromFileNameWithTempDirectory(string file_name)
		{
			var temp_directory = CreateTempDirectory();
			var file = Initiator.GetFileFromUri(UriAppendPath(temp_directory.Uri, file_name));
			if (!file.Exists)
			{
				file.Create();
			}
			
			return file;
		}
		public override Environment.IO.IOFile CreateTempFileFromExtension(string extension)
		{
			// A dot is put in front, Path.GetExtension keeps only the last suffix and the dots are
			// removed, so "photo.jpg", ".jpg", "a.b.jpg" and "jpg" all give "jpg".
			var file = Initiator.GetFileFromUri(UriAppendPath(Uri, $"{Guid.NewGuid()}.{Path.GetExtension("." + extension).Replace(".", "")}"));
			if (!file.Exists)
			{
				file.Create();
			}
			
			return file;
		}
		/// <summary>
		/// This works like CreateTempFileFromExtension, but the GUID-named file sits inside a new
		/// GUID-named subdirectory.
		/// </summary>
		public override Environment.IO.IOFile CreateTempFileFromExtensionWithTempDirectory(string extension)
		{
			var temp_directory = CreateTempDirectory();
			var file = Initiator.GetFileFromUri(UriAppendPath(temp_directory.Uri, $"{Guid.NewGuid()}.{Path.GetExtension("." + extension).Replace(".", "")}"));
			if (!file.Exists)
			{
				file.Create();
			}
			
			return file;
		}
		/// <summary>
		/// This is an iterator method, so GetDirectories runs on disk only when enumeration starts.
		/// A missing directory therefore fails on the first MoveNext, not at this call.
		/// </summary>
		public override IEnumerable<Environment.IO.IODirectory> GetDirectories()
		{
			foreach (var directory in Info.GetDirectories())
			{
				yield return new IODirectory(directory);
			}
		}
		public override IEnumerable<Environment.IO.IODirectory> GetDirectories(string search_pattern)
		{
			foreach (var directory in Info.GetDirectories(search_pattern))
			{
				yield return new IODirectory(directory);
			}
		}
		public override IEnumerable<Environment.IO.IODirectory> GetDirectories(string search_pattern, SearchOption option)
		{
			foreach (var directory in Info.GetDirectories(search_pattern, option))
			{
				yield return new IODirectory(directory);
			}
		}
		public override IEnumerable<Environment.IO.IOFile> GetFiles()
		{
			foreach (var file in Info.GetFiles())
			{
				yield return new IOFile(file);
			}
		}
		public override IEnumerable<Environment.IO.IOFile> GetFiles(string search_pattern)
		{
			foreach (var file in Info.GetFiles(search_pattern))
			{
				yield return new IOFile(file);
			}
		}
		public override IEnumerable<Environment.IO.IOFile> GetFiles(string search_pattern, SearchOption option)
		{
			foreach (var file in Info.GetFiles(search_pattern, option))
			{
				yield return new IOFile(file);
			}
		}
		/// <summary>
		/// GetFileSystemInfos returns only FileInfo and DirectoryInfo entries, so every entry that
		/// is not a file is cast to a directory.
		/// </summary>
		public override IEnumerable<IOFileSystem> GetAllFiles()
		{
			foreach (var info in Info.GetFileSystemInfos())
			{
				switch (info)
				{
					case FileInfo file_info:
						yield return new IOFile(file_info);
						break;
					default:
						yield return new IODirectory((DirectoryInfo)info);
						break;
				}
			}
		}
		public override IEnumerable<IOFileSystem> GetAllFiles(string search_pattern)
		{
			foreach (var info in Info.GetFileSystemInfos(search_pattern))
			{
				switch (info)
				{
					case FileInfo file_info:
						yield return new IOFile(file_info);
						break;
					default:
						yield return new IODirectory((DirectoryInfo)info);
						break;
				}
			}
		}
		public override IEnumerable<IOFileSystem> GetAllFiles(string search_pattern, SearchOption option)
		{
			foreach (var info in Info.GetFileSystemInfos(search_pattern, option))
			{
				switch (info)
				{
					case FileInfo file_info:
						yield return new IOFile(file_info);
						break;
					default:
						yield return new IODirectory((DirectoryInfo)info);
						break;
				}
			}
		}
		#endregion
	}
}
