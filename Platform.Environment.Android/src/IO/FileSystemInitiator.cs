/*
 * Maps a Uri to the Android directory, file, image, video or audio wrapper, each built directly
 * from that Uri. Only the shared Instance exists, and Init installs it as
 * IFileSystemInitiator.Default so platform-neutral callers receive these Android types.
 */
using System;
using Platform.Environment.IO;

namespace Platform.Environment.Android.IO
{
	public sealed class FileSystemInitiator : IFileSystemInitiator
	{
		public static readonly FileSystemInitiator Instance = new FileSystemInitiator();

		FileSystemInitiator()
		{
		}

		public Environment.IO.IODirectory GetDirectoryFromUri(Uri uri) => new IODirectory(uri);
		public Environment.IO.IOFile GetFileFromUri(Uri uri) => new IOFile(uri);
		public Environment.IO.IOImageFile GetImageFileFromUri(Uri uri) => new IOImageFile(uri);
		public Environment.IO.IOVideoFile GetVideoFileFromUri(Uri uri) => new IOVideoFile(uri);
		public Environment.IO.IOAudioFile GetAudioFileFromUri(Uri uri) => new IOAudioFile(uri);
		
		public static void Init()
		{
			IFileSystemInitiator.Default = Instance;
		}
	}
}
