using System;
using System.Threading;
using Android.Framework.Core.Exception;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.OS;
using Android.Print;
using Android.Webkit;
using Java.IO;
using TaskCanceledException = System.Threading.Tasks.TaskCanceledException;

namespace Android.Framework.Core.Application {
	public class PdfConvertor {
		public static async System.Threading.Tasks.Task HtmlToPdfFromUrlAsync (int width, int height, string url, string output) {
			// Captured by every callback lambda; non-null when the token fires means the
			// conversion failed.
			System.Exception ex = null;

			try {
				CancellationTokenSource token = new CancellationTokenSource();

				WebView webview = new WebView(global::Android.App.Application.Context);
				UIWebViewClient client = new UIWebViewClient();

				PrintDocumentAdapter adapter = null;

				var size = Print.PrintAttributes.MediaSize.IsoA4;
				// The width and height are passed as mils (thousandths of an inch) unchanged.
				// Width >= height selects landscape, so 1080×1920 becomes portrait.
				var mediaSize = new Print.PrintAttributes.MediaSize("custom", "custom", width, height);
				PrintAttributes attr = new PrintAttributes.Builder()
					.SetMediaSize(mediaSize.WidthMils >= mediaSize.HeightMils ? mediaSize.AsLandscape() : mediaSize.AsPortrait())
					.SetResolution(new PrintAttributes.Resolution("pdf", "pdf", 600, 600))
					.SetMinMargins(PrintAttributes.Margins.NoMargins)
					.Build();

				PrintDocumentAdapterLayoutResult layout = new PrintDocumentAdapterLayoutResult();
				PrintDocumentAdapterWriteResult write = new PrintDocumentAdapterWriteResult();

				// The descriptor is later opened without the create flag, so an empty file is made
				// here first when needed.
				if (!System.IO.File.Exists(output)) {
					System.IO.File.Create(output).Dispose();
				}

				// The adapter exists only after the page has loaded. OnLayout gets no previous
				// attributes, cancellation signal or extras; its outcome arrives on the layout
				// callbacks.
				client.PageFinished += (v, e) => {
					CatchErrorDelegate(token, () => {
						adapter = v.CreatePrintDocumentAdapter(output);
						adapter.OnLayout(null, attr, null, layout, null);
					}, ref ex);
				};

				layout.LayoutFinished += (info, changed) => {
					CatchErrorDelegate(token, () => {
						// Truncate clears anything previously in the output before all pages are
						// written.
						adapter.OnWrite(new PageRange[] { PageRange.AllPages },
							ParcelFileDescriptor.Open(new File(output), ParcelFileMode.ReadWrite | ParcelFileMode.Truncate),
							new CancellationSignal(), write);
					}, ref ex);
				};

				write.WriteFinished += (pages) => {
					// Success path: ex is still null, so the catch below swallows the resulting
					// TaskCanceledException.
					token.Cancel();
				};

				layout.LayoutCancelled += () => {
					ThrowErrorDelegate(token, "PrintDocumentAdapterLayoutResult.OnLayoutCancelled", "layout operation has cancelled", ref ex);
				};

				layout.LayoutFailed += (error) => {
					ThrowErrorDelegate(token, "PrintDocumentAdapterLayoutResult.OnLayoutFailed", error.ToString(), ref ex);
				};

				write.WriteCancelled += () => {
					ThrowErrorDelegate(token, "PrintDocumentAdapterWriteResult.OnWriteCancelled", "write operation has cancelled", ref ex);
				};

				write.WriteFailed += (error) => {
					ThrowErrorDelegate(token, "PrintDocumentAdapterWriteResult.OnWriteFailed", error.ToString(), ref ex);
				};

				webview.Settings.AllowFileAccess = webview.Settings.AllowContentAccess = true;
				webview.Layout(0, 0, width, height);
				webview.LoadUrl(url);
				webview.SetWebViewClient(client);

				// Delay(-1) never completes on its own; only the token cancellation ends it, by
				// throwing TaskCanceledException.
				await System.Threading.Tasks.Task.Delay(-1, token.Token);
			}
			catch (System.Exception e) {
				// Cancellation with a stored error rethrows that error; cancellation without one
				// returns normally; any other exception propagates.
				if (e is TaskCanceledException && ex != null) {
					throw ex;
				}
				else if (!(e is TaskCanceledException)) {
					throw e;
				}
			}
		}

		public static System.Threading.Tasks.Task HtmlToPdfFromUrlAsync (global::Android.App.Activity activity, string url, string output) {
			// Page size comes from the activity's viewport, so output dimensions follow the device
			// screen.
			var viewport_size = activity.GetDeviceViewPortSize();

			return HtmlToPdfFromUrlAsync(viewport_size.Width, viewport_size.Height, url, output);
		}

		public static System.Threading.Tasks.Task HtmlToPdfFromFileAsync (int width, int height, string file, string output) {
			return HtmlToPdfFromUrlAsync(width, height, file.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? file : "file://" + file, output);
		}

		public static System.Threading.Tasks.Task HtmlToPdfFromFileAsync (global::Android.App.Activity activity, string file, string output) {
			return HtmlToPdfFromUrlAsync(activity, file.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? file : "file://" + file
				, output);
		}

		/// <summary>
		/// Exceptions raised inside callbacks are recorded and turned into a token cancel instead
		/// of escaping into the callback caller. That cancel ends the awaited delay.
		/// </summary>
		static void CatchErrorDelegate (CancellationTokenSource token, Action action, ref System.Exception ex) {
			try {
				action?.Invoke();
			}
			catch (System.Exception e) {
				ex = e;
				token.Cancel();
			}
		}

		static void ThrowErrorDelegate (CancellationTokenSource token, string source, string message, ref System.Exception ex) {
			// Records a conversion error naming the callback that reported it, then wakes the
			// waiting task.
			ex = new PdfConvertorException(source, message);
			token.Cancel();
		}
	}
}
