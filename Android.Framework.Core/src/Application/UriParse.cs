/*
 * Resolves an Android Uri to a filesystem path, or copies cloud content into the cache and returns
 * that copy's path. On KitKat and later, document URIs are routed by provider authority. External
 * storage ids are split into volume and relative path. Downloads are resolved by display name or
 * by the downloads provider. Media ids are looked up in MediaStore. Other content URIs try Google
 * Photos unwrapping, cloud copying, then the _data column, and file URIs return their path. Null
 * means no route matched or the lookup found no row.
 */
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using System;
using System.IO;
using System.Linq;
using System.Timers;
using Uri = Android.Net.Uri;

namespace Android.Framework.Core.Application {
    public class UriParse {
		public static string GetPath (Context context, Uri uri) {
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat &&
				DocumentsContract.IsDocumentUri(context, uri)) {
				if (IsExternalStorageDocument(uri)) {
					string docId = DocumentsContract.GetDocumentId(uri);
					// A document id such as "primary:DCIM/a.jpg" splits into the volume "primary"
					// and the relative path "DCIM/a.jpg".
					string[] split = docId.Split(":");

					return GetPathFromExternalStorage(split);
				}

				if (IsDownloadsDocument(uri)) {
					ICursor cursor = null;
					string fileName = null;

					try {
						// Only the display name is read; the path is then assumed to sit under the
						// Download folder of primary external storage.
						cursor = context.ContentResolver.Query(uri, new string[] { "_display_name" }, null, null, null);

						if (cursor != null && cursor.MoveToFirst()) {
							fileName = cursor.GetString(0);
							var path = global::Android.OS.Environment.ExternalStorageDirectory?.ToString() + "/Download/" + fileName;

							if (!TextUtils.IsEmpty(path)) {
								return path;
							}
						}
					}
					finally {
						cursor?.Close();
					}

					try {
						// Used when the name lookup gave no row. A non-numeric id makes
						// Long.ValueOf throw, which sends control to the raw-path fallback below.
						var id = DocumentsContract.GetDocumentId(uri);
						Uri contentUri = ContentUris.WithAppendedId(Uri.Parse("content://downloads/public_downloads"), (long)Java.Lang.Long.ValueOf(id));

						return GetDataColumn(context, contentUri, null, null);
					}
					catch {
						// Strips a leading "/document/raw:" and then "raw:", so
						// "/document/raw:/storage/x.pdf" becomes "/storage/x.pdf".
						return new Java.Lang.String(new Java.Lang.String(uri.Path).ReplaceFirst("^/document/raw:", "")).ReplaceFirst("^raw:", "");
					}
				}

				if (IsMediaDocument(uri)) {
					// For example, "image:42" selects the images table and queries _id=42.
					string[] docId = DocumentsContract.GetDocumentId(uri).Split(":");
					Uri contentUri = null;

					if (docId[0] == "image") {
						contentUri = MediaStore.Images.Media.ExternalContentUri;
					}
					else if (docId[0] == "video") {
						contentUri = MediaStore.Video.Media.ExternalContentUri;
					}
					else if (docId[0] == "audio") {
						contentUri = MediaStore.Audio.Media.ExternalContentUri;
					}

					// For types other than image, video or audio, contentUri stays null and no
					// query is made.
					if (contentUri == null) {
						return null;
					}

					return GetDataColumn(context, contentUri, "_id=?", new string[] { docId[1] });
				}

				if (IsCloudUri(uri)) {
					return GetCloudFilePath(context, uri);
				}
			}
			else {
				// Handles URIs that are not document URIs, or any URI before KitKat.
				if (uri.Scheme.ToLower() == "content") {
					if (IsGooglePhotosUri(uri)) {
						var path = GetContentFromSegments(uri.PathSegments.ToArray());

						if (!string.IsNullOrEmpty(path)) {
							return GetPath(context, Uri.Parse(path));
						}
						else {
							return null;
						}
					}
					
					if (IsCloudUri (uri)) {
						return GetCloudFilePath(context, uri);
					}

					return GetDataColumn(context, uri, null, null);
				}
				else if (uri.Scheme.ToLower() == "file") {
					return uri.Path;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the _data column of the first matching row. It returns null when the cursor is
		/// null or empty, and the cursor is always closed.
		/// </summary>
		public static string GetDataColumn (Context context, Uri uri, string selection, params string[] selections) {
			ICursor cursor = null;
			string column = "_data";

			try {
				cursor = context.ContentResolver.Query(uri, new string[] { column }, selection, selections, null);

				if (cursor != null && cursor.MoveToFirst()) {
					// Throws if the provider has no _data column, rather than returning null.
					int index = cursor.GetColumnIndexOrThrow(column);
					return cursor.GetString(index);
				}
			}
			finally {
				cursor?.Close();
			}

			return null;
		}

		public static string GetContentFromSegments (string[] segments) {
			foreach (string seg in segments) {
				if (seg.StartsWith("content://")) {
					return seg;
				}
			}

			return null;
		}

		public static string GetPathFromExternalStorage (string[] paths) {
			// paths must hold at least two elements, so an id without ":" throws here.
			var root = "/" + paths[1];
			string path = global::Android.OS.Environment.ExternalStorageDirectory?.ToString() + root;

			// The primary external directory is tried only for the "primary" volume. The
			// SECONDARY_STORAGE and EXTERNAL_STORAGE roots are then tried for any volume, and the
			// first existing file wins.
			if ("primary" == paths[0].ToLower() && File.Exists(path)) {
				return path;
			}

			path = global::Java.Lang.JavaSystem.Getenv("SECONDARY_STORAGE") + root;

			if (File.Exists(path)) {
				return path;
			}

			path = global::Java.Lang.JavaSystem.Getenv("EXTERNAL_STORAGE") + root;

			if (File.Exists(path)) {
				return path;
			}

			return null;
		}

		/// <summary>
		/// Copies the provider's stream into the app cache under the provider's display name, in
		/// 1,000,000-byte chunks. An existing file of the same name is replaced.
		/// </summary>
		public static string GetCloudFilePath (Context context, Uri uri) {
			ICursor cursor = context.ContentResolver.Query(uri, null, null, null, null);
			cursor.MoveToFirst();

			var file_path = GetCacheFilePath(context, cursor.GetString(cursor.GetColumnIndex("_display_name")));

			using (var input = new InputStreamAdapter(context.ContentResolver.OpenInputStream(uri)))
			using (var output_stream = input.BaseStream) {
				if (File.Exists(file_path)) {
					File.Delete(file_path);
				}

				using (var file_stream = File.OpenWrite(file_path)) {
					var buffer = new byte[1000000];

					int readCount;

					while ((readCount = output_stream.Read(buffer, 0, 1000000)) > 0) {
						file_stream.Write(buffer, 0, readCount);
					}
				}
			}

			return file_path;
		}

		/// <summary>
		/// Same copy, with buffer as the chunk size in bytes. The destination path is reported to
		/// file_name_callback before copying starts. Progress is reported once before the loop,
		/// once after, and every second in between.
		/// </summary>
		public static string GetCloudFilePath (Context context, Uri uri, int buffer, Action<string> file_name_callback,
			EventHandler<global::TELNORO.Event.Progress.ProgressEventArgs> progress_handler) {
			ICursor cursor = context.ContentResolver.Query(uri, null, null, null, null);
			cursor.MoveToFirst();

			var file_path = GetCacheFilePath(context, cursor.GetString(cursor.GetColumnIndex("_display_name")));
			var timer = new System.Timers.Timer(1000);

			try {
				using (var input = new InputStreamAdapter(context.ContentResolver.OpenInputStream(uri)))
				using (var output_stream = input.BaseStream) {
					if (File.Exists(file_path)) {
						File.Delete(file_path);
					}

					using (var file_stream = File.OpenWrite(file_path)) {
						file_name_callback?.Invoke(file_path);

						// The total is the source stream's Length, and the position is read from
						// the destination file as bytes are written.
						var progress = new global::TELNORO.Event.Progress.ProgressEventSource(output_stream.Length);
						var action = new Action(() => {
							progress.SetPosition(file_stream.Position);
							progress_handler?.Invoke(null, progress);
						});

						// The timer fires on a pool thread, so progress_handler runs concurrently
						// with the copy loop, always with a null sender.
						timer.Elapsed += new ElapsedEventHandler((object s, ElapsedEventArgs e) => {
							action();
						});

						action();
						timer.Start();

						var bytes = new byte[buffer];

						int count;

						while ((count = output_stream.Read(bytes, 0, buffer)) > 0) {
							file_stream.Write(bytes, 0, count);
						}

						action();
					}
				}
			}
			finally {
				// Runs even when the copy throws, so the timer never keeps firing after the method
				// exits.
				timer.Stop();
				timer.Dispose();
			}

			return file_path;
		}

		public static bool IsExternalStorageDocument (Uri uri) {
			return GetAuthority(uri) == "com.android.externalstorage.documents";
		}

		public static bool IsDownloadsDocument (Uri uri) {
			return GetAuthority(uri) == "com.android.providers.downloads.documents";
		}

		public static bool IsMediaDocument (Uri uri) {
			return GetAuthority(uri) == "com.android.providers.media.documents";
		}

		public static bool IsGooglePhotosUri (Uri uri) {
			return GetAuthority(uri) == "com.google.android.apps.photos.content" ||
				GetAuthority(uri) == "com.google.android.apps.photos.contentprovider";
		}

		public static bool IsCloudUri (Uri uri) {
			return GetAuthority(uri) == "com.google.android.apps.docs.storage" ||				
				GetAuthority (uri) == "com.microsoft.skydrive.content.storageaccessprovider" ||
				GetAuthority (uri) == "com.dropbox.android.filecache" ||
				GetAuthority (uri) == "com.dropbox.product.android.dbapp.document_provider.documents";
		}

		static string GetAuthority (Uri uri) {
			// Lower-casing makes the authority checks case-insensitive; a Uri without an authority
			// throws here.
			return uri.Authority.ToLower();
		}

		static string GetCacheFilePath (Context context, string display_name) {
			// GetFileName drops directory parts, so "../x/y.pdf" becomes "y.pdf". Empty, "." and
			// ".." are rejected, which keeps the copy directly inside the cache directory.
			var file_name = Path.GetFileName(display_name);

			if (string.IsNullOrEmpty(file_name) || file_name == "." || file_name == "..") {
				throw new IOException("Invalid file name: " + display_name);
			}

			return Path.Combine(context.CacheDir.Path, file_name);
		}
	}
}
