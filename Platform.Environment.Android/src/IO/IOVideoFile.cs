/*
 * Wraps one video file on the device. Its properties are read from a cached FileInfo, its content
 * streams are opened through it, and Java.IO.File creates and deletes it. Frame size and duration
 * are read from the file's metadata on each access, each with a fresh MediaMetadataRetriever that
 * is disposed afterwards. Each method that changes the file ends with Refresh so the cached
 * FileInfo matches the disk.
 */
using Android.Media;
using Platform.Environment.IO;
using System;
using System.Drawing;
using System.IO;

namespace Platform.Environment.Android.IO
{
	public class IOVideoFile : Environment.IO.IOVideoFile
	{
		public override IFileSystemInitiator Initiator => FileSystemInitiator.Instance;
		public override long Length => Info.Length;
		public override bool Exists => Info.Exists;
		public override DateTime CreationTime => Info.CreationTime;
		public override DateTime CreationTimeUtc => Info.CreationTimeUtc;
		public override DateTime LastAccessTime => Info.LastAccessTime;
		public override DateTime LastAccessTimeUtc => Info.LastAccessTimeUtc;
		public override DateTime LastWriteTime => Info.LastWriteTime;
		public override DateTime LastWriteTimeUtc => Info.LastWriteTimeUtc;
		public override Environment.IO.IODirectory Directory => new IODirectory(new Uri(Info.Directory.FullName));
		/// <summary>
		/// Width and height come back as text and are parsed as integers, so "1920" and "1080" give
		/// SizeF(1920, 1080).
		/// </summary>
		public override SizeF Dimension
		{
			get
			{
				using (var retriever = new MediaMetadataRetriever())
				{
					retriever.SetDataSource(Uri.OriginalString);
					var width = retriever.ExtractMetadata(MetadataKey.VideoWidth);
					var height = retriever.ExtractMetadata(MetadataKey.VideoHeight);
					return new SizeF(int.Parse(width), int.Parse(height));
				}
			}
		}
		public override TimeSpan Duration
		{
			get
			{
				using (var retriever = new MediaMetadataRetriever())
				{
					retriever.SetDataSource(Uri.OriginalString);
					var duration = retriever.ExtractMetadata(MetadataKey.Duration);
					// The duration text counts milliseconds, so "90500" becomes 1 minute 30.5
					// seconds.
					return TimeSpan.FromMilliseconds(double.Parse(duration));
				}
			}
		}
		
		protected FileInfo Info { get; }

		public IOVideoFile(Uri uri) : base(new Uri(uri.OriginalString.Replace("file://", "")))
		{ 
			Info = new FileInfo(this.Uri.OriginalString);
		}
		public IOVideoFile(FileInfo info) : base(new Uri(info.FullName))
		{
			Info = info;
		}
		
		/// <summary>
		/// The parent directory is created first so CreateNewFile has a folder to create the file
		/// in.
		/// </summary>
		public override void Create()
		{
			var directory = this.Directory;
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
		/// The streams are copied so any IOFileSystem can be the target, and they close before this
		/// file is deleted.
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
