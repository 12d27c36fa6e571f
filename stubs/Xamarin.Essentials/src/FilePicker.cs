// Stand-in for Xamarin.Essentials.FilePicker and FileResult (Xamarin.Essentials, Android): opens the
// device's file picker (Android.App.DeviceHost.OpenFilePicker, answered by the "pick PATH" command)
// and gives the picked files. A picker closed without a pick gives null, as Essentials does.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;

namespace Xamarin.Essentials
{
	public static class FilePicker
	{
		public static async Task<FileResult> PickAsync()
		{
			var paths = await DeviceHost.OpenFilePicker(false);
			return paths == null || paths.Length == 0 ? null : new FileResult(paths[0]);
		}

		public static async Task<IEnumerable<FileResult>> PickMultipleAsync()
		{
			var paths = await DeviceHost.OpenFilePicker(true);
			return paths?.Select(path => new FileResult(path)).ToList();
		}
	}

	/// <summary>A picked file: its full path on the device.</summary>
	public class FileResult
	{
		internal FileResult(string fullPath) { FullPath = fullPath; }

		public string FullPath { get; }
	}
}
