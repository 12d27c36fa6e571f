// Stand-in for Android.Webkit (Mono.Android): a WebView that "loads" a page (it finishes loading
// on the UI thread, telling its WebViewClient) and hands out a print adapter. There is no browser
// engine: printing writes the page's text, line by line, into a plain PDF of the page size asked
// for (see WebPrintAdapter.Write).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Android.Content;
using Android.OS;
using Android.Print;

namespace Android.Webkit
{
	public class WebSettings : Java.Lang.Object
	{
		internal WebSettings() { }
		public virtual bool AllowFileAccess { get; set; }
		public virtual bool AllowContentAccess { get; set; }
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual void OnPageFinished(WebView view, string url) { }
	}

	public class WebView : Android.Views.ViewGroup
	{
		WebViewClient _client;
		public WebView(Context context) : base(context) { }

		public virtual WebSettings Settings { get; } = new WebSettings();
		internal string Url { get; private set; }

		public virtual void SetWebViewClient(WebViewClient client) => _client = client;

		/// <summary>The page finishes loading when the UI thread gets to it; the client set by then is told.</summary>
		public virtual void LoadUrl(string url)
		{
			Url = url;
			Looper.MainLooper.Post(() => _client?.OnPageFinished(this, url));
		}

		public virtual PrintDocumentAdapter CreatePrintDocumentAdapter(string documentName) => new WebPrintAdapter(this, documentName);

		/// <summary>
		/// Lays the page out in one go and writes the page's text into the PDF (see Write).
		/// </summary>
		sealed class WebPrintAdapter : PrintDocumentAdapter
		{
			readonly WebView _view;
			readonly string _name;
			PrintAttributes _attributes;
			public WebPrintAdapter(WebView view, string name) { _view = view; _name = name; }

			public override void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras)
			{
				_attributes = newAttributes;
				if (cancellationSignal?.IsCanceled == true) { callback.OnLayoutCancelled(); return; }
				callback.OnLayoutFinished(new PrintDocumentInfo(_name), !Equals(oldAttributes, newAttributes));
			}

			public override void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal, WriteResultCallback callback)
			{
				if (cancellationSignal?.IsCanceled == true) { callback.OnWriteCancelled(); return; }
				try { Write(_view.Url, _attributes, destination.Path); }
				catch (Exception e) { callback.OnWriteFailed(new Java.Lang.String(e.Message)); return; }
				callback.OnWriteFinished(pages);
			}

			/// <summary>
			/// The page's text (a line per block element or table cell row, images as "[image]"), in
			/// Helvetica, on pages of the media size (mils: 72 points an inch).
			/// </summary>
			static void Write(string url, PrintAttributes attributes, string output)
			{
				string html = File.ReadAllText(new Uri(url).LocalPath);
				html = Regex.Replace(html, @"<(style|script|head)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
				html = Regex.Replace(html, @"<img[^>]*>", "[image]", RegexOptions.IgnoreCase);
				html = Regex.Replace(html, @"</?(br|p|div|tr|h\d|li|table)[^>]*>", "\n", RegexOptions.IgnoreCase);
				html = Regex.Replace(html, @"</t[dh]>", "  ", RegexOptions.IgnoreCase);
				string[] lines = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", "")).Split('\n').Select(x => Regex.Replace(x, @"\s+", " ").Trim()).Where(x => x.Length > 0).ToArray();

				var size = attributes?.Size ?? PrintAttributes.MediaSize.IsoA4;
				double width = size.WidthMils * 72 / 1000.0, height = size.HeightMils * 72 / 1000.0;
				int per_page = Math.Max(1, (int)((height - 72) / 14));
				var pages = lines.Select((x, i) => (x, i)).GroupBy(x => x.i / per_page, x => x.x).Select(x => x.ToList()).DefaultIfEmpty(new List<string>()).ToList();

				var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
				var kids = new List<string>();
				foreach (var page in pages)
				{
					var content = new StringBuilder("BT /F1 10 Tf 14 TL 36 " + (height - 36).ToString("0.##", CultureInfo.InvariantCulture) + " Td\n");
					foreach (var line in page)
						content.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
					content.Append("ET");
					objects.Add($"<< /Length {Encoding.Latin1.GetByteCount(content.ToString())} >>\nstream\n{content}\nendstream");
					objects.Add(string.Format(CultureInfo.InvariantCulture, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0:0.##} {1:0.##}] /Resources << /Font << /F1 3 0 R >> >> /Contents {2} 0 R >>", width, height, objects.Count));
					kids.Add($"{objects.Count} 0 R");
				}
				objects[1] = $"<< /Type /Pages /Kids [{string.Join(" ", kids)}] /Count {kids.Count} >>";

				using var writer = new MemoryStream();
				void Put(string text) { var bytes = Encoding.Latin1.GetBytes(text); writer.Write(bytes, 0, bytes.Length); }
				Put("%PDF-1.4\n");
				var offsets = new List<long>();
				for (int i = 0; i < objects.Count; i++) { offsets.Add(writer.Position); Put($"{i + 1} 0 obj\n{objects[i]}\nendobj\n"); }
				long xref = writer.Position;
				Put($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n" + string.Concat(offsets.Select(x => x.ToString("D10") + " 00000 n \n")));
				Put($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
				File.WriteAllBytes(output, writer.ToArray());
			}
		}
	}
}
