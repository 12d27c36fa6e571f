// Stand-in for Plugin.Media.Abstractions (Plugin.Media): the media interface, the camera options the
// app sets and the photo taken.
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
	public interface IMedia
	{
		Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
	}

	public class StoreCameraMediaOptions
	{
		/// <summary>Whether a copy of the photo also goes to the device's public album.</summary>
		public bool SaveToAlbum { get; set; }

		/// <summary>Whether the photo is turned upright from the camera's orientation.</summary>
		public bool RotateImage { get; set; }
	}

	public class MediaFile
	{
		internal MediaFile(string path) { Path = path; }

		/// <summary>The full path of the photo's file.</summary>
		public string Path { get; }
	}
}
