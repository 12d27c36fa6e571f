// Stand-in for Java.IO (Mono.Android): java.io.File and the streams the app calls, mapped onto
// System.IO on this machine.
using System;
using System.IO;
using Android.Runtime;

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string pathname) { Path = pathname ?? throw new ArgumentNullException(nameof(pathname)); }
		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath(Path);
		public string Name => System.IO.Path.GetFileName(Path);

		/// <summary>Creates the file when it does not exist yet; true when it was created.</summary>
		public virtual bool CreateNewFile()
		{
			if (System.IO.File.Exists(Path) || Directory.Exists(Path)) return false;
			using (new FileStream(Path, FileMode.CreateNew)) { }
			return true;
		}

		/// <summary>Deletes the file or empty folder; true when something was deleted.</summary>
		public virtual bool Delete()
		{
			if (System.IO.File.Exists(Path)) { System.IO.File.Delete(Path); return true; }
			if (Directory.Exists(Path) && Directory.GetFileSystemEntries(Path).Length == 0) { Directory.Delete(Path); return true; }
			return false;
		}

		public override string ToString() => Path;
	}

	/// <summary>An open file, named by its path.</summary>
	public class FileDescriptor : Java.Lang.Object
	{
		internal FileDescriptor(string path) { FilePath = path; }
		internal string FilePath { get; }
	}

	public class InputStream : Java.Lang.Object
	{
		internal InputStream(Stream stream) { Stream = stream; }
		internal Stream Stream { get; }

		/// <summary>Java semantics: the number of bytes read, or -1 at the end of the stream.</summary>
		public virtual int Read(byte[] b) => Read(b, 0, b.Length);
		public virtual int Read(byte[] b, int off, int len)
		{
			if (len == 0) return 0;
			int n = Stream.Read(b, off, len);
			return n == 0 ? -1 : n;
		}
		public virtual void Close() => Stream.Dispose();
		protected override void Dispose(bool disposing) { if (disposing) Stream.Dispose(); base.Dispose(disposing); }
	}

	public class FileInputStream : InputStream
	{
		/// <summary>Throws FileNotFoundException for a missing file, as java.io does.</summary>
		public FileInputStream(File file) : base(System.IO.File.OpenRead(file.Path)) { }
		public FileInputStream(FileDescriptor fdObj) : base(System.IO.File.OpenRead(fdObj.FilePath)) { }
	}
}
