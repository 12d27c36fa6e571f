/*
 * Wraps one general file on the device. Its properties come from a cached FileInfo, its contents
 * go through FileInfo streams, and Java.IO.File creates and deletes it. The media type is looked
 * up once in the constructor from the file's extension. Each method that changes the file ends
 * with Refresh so the cached FileInfo matches the disk.
 */
using System;
using System.IO;
using System.Linq;
using Platform.Environment.IO;

namespace Platform.Environment.Android.IO
{
	public class IOFile : Environment.IO.IOFile
	{
		public override IFileSystemInitiator Initiator => FileSystemInitiator.Instance;
		/// <summary>
		/// This is set only in a constructor and stays null when the extension is blank or unknown.
		/// </summary>
		public override string MediaType { get; }
		public override long Length => Info.Length;
		public override bool Exists => Info.Exists;
		public override DateTime CreationTime => Info.CreationTime;
		public override DateTime CreationTimeUtc => Info.CreationTimeUtc;
		public override DateTime LastAccessTime => Info.LastAccessTime;
		public override DateTime LastAccessTimeUtc => Info.LastAccessTimeUtc;
		public override DateTime LastWriteTime => Info.LastWriteTime;
		public override DateTime LastWriteTimeUtc => Info.LastWriteTimeUtc;
		public override Environment.IO.IODirectory Directory => new IODirectory(new Uri(Info.Directory.FullName));
		
		protected FileInfo Info { get; }

		public IOFile(Uri uri) : base(new Uri(uri.OriginalString.Replace("file://", "")))
		{ 
			Info = new FileInfo(Uri.OriginalString);
			if (string.IsNullOrWhiteSpace(Extension)) return;

			// The first entry for the extension supplies the type; an extension with no match
			// leaves MediaType null.
			MediaType = new FileTypeDictionary()[Extension].FirstOrDefault()?.MediaType;
		}
		/// <summary>
		/// The FileInfo's full path is used as it is, which is how IODirectory's listing methods
		/// build their entries.
		/// </summary>
		public IOFile(FileInfo info) : base(new Uri(info.FullName))
		{
			Info = info;
			if (string.IsNullOrWhiteSpace(Extension)) return;

			MediaType = new FileTypeDictionary()[Extension].FirstOrDefault()?.MediaType;
		}
		
		/// <summary>
		/// The containing directory is made first so CreateNewFile can create the file inside it.
		/// </summary>
		public override void Create()
		{
			var directory = Directory;
			if (!directory.Exists)
			{
				directory.Create();
			}

			using (var file = new Java.IO.File(Uri.OriginalString))
			{
				file.CreateNewFile();
			}
			Refresh();
		}
		public override void Delete()
		{
			using (var file = new Java.IO.File(Uri.OriginalString))
			{
				file.Delete();
			}
			Refresh();
		}
		public override void Refresh() => Info.Refresh();
		/// <summary>
		/// A stream copy lets the destination be any IOFileSystem, and the using blocks close both
		/// streams before the source is deleted.
		/// </summary>
		public override void MoveTo(IOFileSystem destination)
		{
			using (var read_stream = GetReadStream())
			using (var write_stream = destination.GetWriteStream())
			{
				read_stream.CopyTo(write_stream);
			}
			Delete();
			Refresh();
			destination.Refresh();
		}
		public override void CopyTo(IOFileSystem destination)
		{
			using (var read_stream = GetReadStream())
			using (var write_stream = destination.GetWriteStream())
			{
				read_stream.CopyTo(write_stream);
			}
			destination.Refresh();
		}
		/// <summary>
		/// The check comes first so a missing file gives this message naming its path.
		/// </summary>
		public override Stream GetReadStream()
		{
			if (!Exists)
				throw new FileNotFoundException($@"Could not find file ""{ Uri.OriginalString }"".");
			
			return Info.OpenRead();
		}
		public override Stream GetWriteStream()
		{
			// FileMode.Create truncates an existing file, so no old tail bytes remain.
			return Info.Open(FileMode.Create, FileAccess.Write);
		}
	}
}
