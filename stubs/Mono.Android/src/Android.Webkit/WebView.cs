// Stand-in for Android.Webkit (Mono.Android): a WebView that "loads" a page (it finishes loading
// on the UI thread, telling its WebViewClient) and hands out a print adapter. There is no browser
// engine: the print adapter writes nothing into the PDF file it is given (see WebPrintAdapter).
using System;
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
		/// Lays the page out in one go and reports the write as finished. Drawing the page into the
		/// PDF is the browser engine's work, which this machine does not have: the output file is left
		/// as it is (the one place to add it is Write).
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

			static void Write(string url, PrintAttributes attributes, string output) { }
		}
	}
}
