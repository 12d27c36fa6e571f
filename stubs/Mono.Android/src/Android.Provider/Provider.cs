// Stand-in for Android.Provider (Mono.Android): document URIs and the media store's content URIs.
using System.Linq;
using Android.Content;
using Uri = Android.Net.Uri;

namespace Android.Provider
{
	/// <summary>
	/// IsDocumentUri ignores its context and checks only the path shape, while Android also
	/// requires the authority to be an installed documents provider.
	/// </summary>
	public static class DocumentsContract
	{
		/// <summary>A documents-provider URI: content://authority/document/ID (or .../tree/X/document/ID).</summary>
		public static bool IsDocumentUri(Context context, Uri uri) =>
			uri?.Scheme == "content" && (uri.PathSegments.FirstOrDefault() == "document" || (uri.PathSegments.Count >= 4 && uri.PathSegments[0] == "tree" && uri.PathSegments[2] == "document"));

		public static string GetDocumentId(Uri documentUri)
		{
			var segments = documentUri.PathSegments;
			int at = segments.IndexOf("document");
			return at >= 0 && at + 1 < segments.Count ? segments[at + 1] : throw new System.ArgumentException("Invalid URI: " + documentUri);
		}
	}

	public class MediaStore
	{
		public static class Audio { public static class Media { public static Uri ExternalContentUri { get; } = Uri.Parse("content://media/external/audio/media"); } }
		public static class Images { public static class Media { public static Uri ExternalContentUri { get; } = Uri.Parse("content://media/external/images/media"); } }
		public static class Video { public static class Media { public static Uri ExternalContentUri { get; } = Uri.Parse("content://media/external/video/media"); } }
	}
}
