/*
 * WebViewClient that raises PageFinished with the view and URL before the default page-finished
 * handling runs.
 */
using Android.Graphics;
using Android.Webkit;

namespace Android.Framework.Core.UIKit
{
    public class UIWebViewClient : WebViewClient
    {
        public event UIWebViewClientOnPageFinishedDelegate PageFinished;

        public override void OnPageFinished(WebView view, string url)
        {
            PageFinished?.Invoke(view, url);

            base.OnPageFinished(view, url);
        }
    }
}
