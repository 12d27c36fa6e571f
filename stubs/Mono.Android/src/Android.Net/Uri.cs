// Stand-in for Android.Net.Uri (Mono.Android): parsed from text as android.net.Uri does
// (scheme, authority, decoded path and path segments); file: URIs name files on this machine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Net
{
	public abstract class Uri : Java.Lang.Object
	{
		public abstract string Scheme { get; }
		public abstract string Authority { get; }
		/// <summary>The decoded path, e.g. "/tmp/a b.jpg" for "file:///tmp/a%20b.jpg".</summary>
		public abstract string Path { get; }
		public abstract IList<string> PathSegments { get; }

		public static Uri Parse(string uriString) => new StringUri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

		public static Uri FromFile(Java.IO.File file) => Parse("file://" + Encode(System.IO.Path.GetFullPath(file.Path)));

		internal static string Encode(string path) => string.Join("/", path.Split('/').Select(System.Uri.EscapeDataString));

		sealed class StringUri : Uri
		{
			readonly string _text;
			public StringUri(string text)
			{
				_text = text;
				int colon = text.IndexOf(':'), slash = text.IndexOf('/');
				string rest = text;
				if (colon > 0 && (slash < 0 || colon < slash)) { Scheme = text.Substring(0, colon); rest = text.Substring(colon + 1); }
				int cut = rest.IndexOfAny(new[] { '?', '#' });
				if (cut >= 0) rest = rest.Substring(0, cut);
				if (rest.StartsWith("//"))
				{
					int end = rest.IndexOf('/', 2);
					Authority = end < 0 ? rest.Substring(2) : rest.Substring(2, end - 2);
					rest = end < 0 ? "" : rest.Substring(end);
				}
				// Unlike android.net.Uri, an opaque URI such as "mailto:a@b" gets its
				// scheme-specific text as Path and PathSegments here, where Android gives a null
				// path and no segments.
				Path = System.Uri.UnescapeDataString(rest);
				PathSegments = rest.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(System.Uri.UnescapeDataString).ToList();
			}
			public override string Scheme { get; }
			public override string Authority { get; }
			public override string Path { get; }
			public override IList<string> PathSegments { get; }
			public override string ToString() => _text;
			public override bool Equals(object obj) => obj is StringUri other && other._text == _text;
			public override int GetHashCode() => _text.GetHashCode();
		}
	}
}
