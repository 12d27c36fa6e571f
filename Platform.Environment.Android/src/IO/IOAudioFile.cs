/*
 * Wraps one audio file on the device. Its properties are read from a cached FileInfo, its contents
 * go through FileInfo streams, and Java.IO.File creates and deletes it on the same path. The
 * duration is read from the file's metadata on each access with Android's MediaMetadataRetriever.
 * Each method that changes the file ends with Refresh so the cached FileInfo shows the new state.
 */
using Android.Media;
using Platform.Environment.IO;
using System;
using System.IO;

namespace Platform.Environment.Android.IO
{
	public class IOAudioFile : Environment.IO.IOAudioFile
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
		public override TimeSpan Duration
		{
			get
			{
				using (var retriever = new MediaMetadataRetriever())
				{
					// OriginalString is passed after the file scheme was stripped in the constructor,
					// so the retriever gets a plain path.
					retriever.SetDataSource(Uri.OriginalString);
					var duration = retriever.ExtractMetadata(MetadataKey.Duration);
					// The metadata value is a count of milliseconds as text, so "183000" becomes 3
					// minutes 3 seconds.
					return TimeSpan.FromMilliseconds(double.Parse(duration));
				}
			}
		}
		
		protected FileInfo Info { get; }

		public IOAudioFile(Uri uri) : base(new Uri(uri.OriginalString.Replace("file://", "")))
		{ 
			Info = new FileInfo(Uri.OriginalString);
		}
		public IOAudioFile(FileInfo info) : base(new Uri(info.FullName))
		{
			Info = info;
		}
		
		/// <summary>
		/// The parent directory is created first so CreateNewFile has a folder to create the file
		/// in.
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
		/// Bytes are copied through streams so the destination may be any IOFileSystem, and both
		/// streams are closed before Delete removes the source.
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
			return Info.Open(FileMode.Create, FileAccess.Write);
		}
	}
}
