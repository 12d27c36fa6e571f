using System.Collections.Generic;
using System.Linq;

namespace Platform.Environment.Android.IO
{
	/// <summary>
	/// The file types known by extension (lower case, with the dot), each with the media type that
	/// IOImageFile, IOVideoFile and IOAudioFile give; an unknown extension has none.
	/// </summary>
	public class FileTypeDictionary
	{
		public sealed class FileType
		{
			public string MediaType { get; }

			public FileType(string media_type)
			{
				MediaType = media_type;
			}
		}

		static readonly ILookup<string, FileType> _Types = new[]
		{
			("image", new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp", ".heic" }),
			("video", new[] { ".mp4", ".3gp", ".mov", ".mkv", ".webm", ".avi" }),
			("audio", new[] { ".m4a", ".mp3", ".aac", ".wav", ".amr", ".ogg" }),
		}.SelectMany(x => x.Item2.Select(extension => (extension, type: new FileType(x.Item1)))).ToLookup(x => x.extension, x => x.type);

		public IEnumerable<FileType> this[string extension] => _Types[extension];
	}
}
