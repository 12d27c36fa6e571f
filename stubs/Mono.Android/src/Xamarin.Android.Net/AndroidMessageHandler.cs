// Stand-in for Xamarin.Android.Net.AndroidMessageHandler: the HTTP handler of the device, here a
// .NET SocketsHttpHandler. As on Android, a zero timeout means no limit; ReadTimeout bounds the
// wait for the response headers.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Android.Net
{
	public class AndroidMessageHandler : HttpMessageHandler
	{
		readonly SocketsHttpHandler _inner = new SocketsHttpHandler();
		readonly HttpMessageInvoker _invoker;
		TimeSpan _connectTimeout;

		public AndroidMessageHandler() { _invoker = new HttpMessageInvoker(_inner, false); }

		public TimeSpan ConnectTimeout
		{
			get => _connectTimeout;
			set { _connectTimeout = value; _inner.ConnectTimeout = value <= TimeSpan.Zero ? Timeout.InfiniteTimeSpan : value; }
		}

		public TimeSpan ReadTimeout { get; set; }

		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
			{
				if (ReadTimeout > TimeSpan.Zero) timeout.CancelAfter(ReadTimeout);
				return await _invoker.SendAsync(request, timeout.Token).ConfigureAwait(false);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) { _invoker.Dispose(); _inner.Dispose(); }
			base.Dispose(disposing);
		}
	}
}
