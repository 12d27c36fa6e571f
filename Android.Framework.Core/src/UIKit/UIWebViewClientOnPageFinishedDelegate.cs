/*
 * Signature that passes the web view and the url string when a page finishes loading.
 */
using Android.Webkit;

namespace Android.Framework.Core.UIKit {
	public delegate void UIWebViewClientOnPageFinishedDelegate(WebView view, string url);
}
