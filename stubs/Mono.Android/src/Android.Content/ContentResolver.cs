// Stand-in for Android.Content.ContentResolver / ContentUris (Mono.Android): resolves file: URIs
// and the content: URIs that FileProvider gives out to files on this machine. Other providers
// (media store, downloads, cloud drives) do not exist here: queries on them give no cursor.
using System;
using System.IO;
using System.Linq;
using Android.Database;
using Android.OS;
using Uri = Android.Net.Uri;

namespace Android.Content
{
	public class ContentResolver : Java.Lang.Object
	{
		internal static ContentResolver Instance { get; } = new ContentResolver();
		ContentResolver() { }

		/// <summary>The file a URI names, or null when no provider here knows it.</summary>
		internal static string FilePath(Uri uri)
		{
			if (uri == null) return null;
			if (string.Equals(uri.Scheme, "file", StringComparison.OrdinalIgnoreCase)) return uri.Path;
			return AndroidX.Core.Content.FileProvider.PathOf(uri);
		}

		/// <summary>One row with the OpenableColumns (_display_name, _size) and _data (the file path).</summary>
		public ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			string path = FilePath(uri);
			if (path == null) return null;
			var columns = projection ?? new[] { "_display_name", "_size", "_data" };
			var values = columns.Select(column => column switch
			{
				"_data" => path,
				"_display_name" => System.IO.Path.GetFileName(path),
				"_size" => File.Exists(path) ? new FileInfo(path).Length.ToString() : null,
				_ => null,
			}).ToArray();
			return new RowCursor(columns, values);
		}

		public Stream OpenInputStream(Uri uri) =>
			File.OpenRead(FilePath(uri) ?? throw new FileNotFoundException("No content provider for " + uri));

		public ParcelFileDescriptor OpenFileDescriptor(Uri uri, string mode)
		{
			string path = FilePath(uri) ?? throw new FileNotFoundException("No content provider for " + uri);
			if (mode == "r" && !File.Exists(path)) throw new FileNotFoundException(path);
			return ParcelFileDescriptor.ForPath(path);
		}

		sealed class RowCursor : Java.Lang.Object, ICursor
		{
			readonly string[] _columns, _values;
			int _position = -1;
			public RowCursor(string[] columns, string[] values) { _columns = columns; _values = values; }
			public bool MoveToFirst() { _position = 0; return true; }
			public int GetColumnIndex(string columnName) => Array.IndexOf(_columns, columnName);
			public int GetColumnIndexOrThrow(string columnName)
			{
				int index = GetColumnIndex(columnName);
				return index >= 0 ? index : throw new ArgumentException($"column '{columnName}' does not exist");
			}
			public string GetString(int columnIndex) =>
				_position == 0 ? _values[columnIndex] : throw new InvalidOperationException("cursor is not on a row");
			public void Close() { }
		}
	}

	public static class ContentUris
	{
		public static Uri WithAppendedId(Uri contentUri, long id) => Uri.Parse(contentUri.ToString().TrimEnd('/') + "/" + id);
	}
}
