// Stand-in for Plugin.Media's Android implementation of IMedia: TakePhotoAsync opens the device's
// camera (Android.App.DeviceHost.OpenCamera, answered by the "photo PATH" command) and gives the
// image file handed to it as the photo; the camera closed without a photo gives null, as the plugin
// does. The photo is that file as it is: the app's options (SaveToAlbum off, RotateImage on) ask for
// no copy, and the handed image is taken as upright.
using System.Threading.Tasks;
using Android.App;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
	public class MediaImplementation : IMedia
	{
		public async Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
		{
			string path = await DeviceHost.OpenCamera();
			return path == null ? null : new MediaFile(path);
		}
	}
}
