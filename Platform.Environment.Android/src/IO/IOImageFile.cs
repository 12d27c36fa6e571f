/*
 * Wraps one image file on the device. Its properties come from a cached FileInfo, its contents
 * move through FileInfo streams, and Java.IO.File creates and deletes it. Pixel dimensions are
 * read on each access by decoding only the image header with Android's BitmapFactory. Each method
 * that changes the file ends with Refresh so the cached FileInfo matches the disk.
 */
using Android.Graphics;
using Platform.Environment.IO;
using System;
using System.Drawing;
using System.IO;

namespace Platform.Environment.Android.IO
{
	public class IOImageFile : Environment.IO.IOImageFile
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
		/// With InJustDecodeBounds set, DecodeFile fills OutWidth and OutHeight without loading
		/// pixels, so a 4000 by 3000 photo yields SizeF(4000, 3000) cheaply. Any bitmap that is
		/// returned is disposed at once.
		/// </summary>
		public override SizeF Dimension
		{
			get
			{
				using (var option = new BitmapFactory.Options
				{
					InJustDecodeBounds = true,
				})
				{
					BitmapFactory.DecodeFile(Uri.OriginalString, option)?.Dispose();

					return new SizeF(option.OutWidth, option.OutHeight);
				}
			}
		}
		
		protected FileInfo Info { get; }

		public IOImageFile(Uri uri) : base(new Uri(uri.OriginalString.Replace("file://", "")))
		{ 
			Info = new FileInfo(Uri.OriginalString);
		}
		public IOImageFile(FileInfo info) : base(new Uri(info.FullName))
		{
			Info = info;
		}
		
		/// <summary>
		/// The parent directory is created first so CreateNewFile has somewhere to put the file.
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
		/// Copying by stream lets the destination be any IOFileSystem, and both streams close
		/// before Delete removes this file.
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
			// FileMode.Create truncates, so writing shorter content leaves no old tail bytes.
			return Info.Open(FileMode.Create, FileAccess.Write);
		}
	}
}
