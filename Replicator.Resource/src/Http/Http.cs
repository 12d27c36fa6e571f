/*
 * Extends HttpClient so that the common send methods take their cancellation token from an
 * attached Context, and adds factories for request bodies that carry the Context's Transfer. The
 * three content classes override serialization. Instead of writing directly, each one reads its
 * own content back as a stream and passes that stream, the target stream and the source length to
 * Transfer.StreamUpload. Each content class drops its Transfer reference on dispose.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Replicator.Resource.Http
{
    /// <summary>
    /// The send methods here add only the token; headers set by AddHeader apply to every request
    /// from this instance.
    /// </summary>
    public class HttpClient : System.Net.Http.HttpClient, IHttpClient, IResource, IDisposable
    {
        public Context Context 
        {
            get; 
        }

        public HttpClient() : base() {  }
        public HttpClient(HttpMessageHandler handler) : base(handler)  { }
        public HttpClient(HttpMessageHandler handler, bool dispose_handler) : base(handler, dispose_handler) { }

        public void AddHeader(string name, string value)
        {
            // Removing first makes the new value replace any earlier one, because Add on the
            // default headers appends to existing values.
            DefaultRequestHeaders.Remove(name);
            DefaultRequestHeaders.Add(name, value);
        }

        public new Task<HttpResponseMessage> DeleteAsync(string uri)
        {
            // With no Context the call uses default, a token that never cancels. These methods
            // hide the base ones rather than override them, so calls made through a
            // System.Net.Http.HttpClient reference skip the Context token.
            return base.DeleteAsync(uri, Context?.Token ?? default);
        }
        public new Task<HttpResponseMessage> GetAsync(string uri, HttpCompletionOption option) 
        {
            return base.GetAsync(uri, option, Context?.Token ?? default);
        }
        public new Task<HttpResponseMessage> PatchAsync(string uri, HttpContent content)
        {
            return base.PatchAsync(uri, content, Context?.Token ?? default);
        }
        public new Task<HttpResponseMessage> PostAsync(string uri, HttpContent content)
        {
            return base.PostAsync(uri, content, Context?.Token ?? default);
        }
        public new Task<HttpResponseMessage> PutAsync(string uri, HttpContent content)
        {
            return base.PutAsync(uri, content, Context?.Token ?? default);
        }
        public new Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, HttpCompletionOption option)
        {
            return base.SendAsync(request, option, Context?.Token ?? default);
        }

        public StringContent CreateStringContent(string content)
        {
            // Unlike the send methods, these factories read Context.Transfer with no null check,
            // so they require a Context.
            return new HttpStringContent(Context.Transfer, content);
        }
        public StringContent CreateStringContent(string content, Encoding encoding)
        {
            return new HttpStringContent(Context.Transfer, content, encoding);
        }
        public StringContent CreateStringContent(string content, Encoding encoding, string media_type)
        {
            return new HttpStringContent(Context.Transfer, content, encoding, media_type);
        }

        public StreamContent CreateStreamContent(string content, Stream stream)
        {
            return new HttpStreamContent(Context.Transfer, stream);
        }

        public MultipartFormDataContent CreateMultipartFormDataContent()
        {
            return new HttpMultipartFormDataContent(Context.Transfer);
        }
        public MultipartFormDataContent CreateMultipartFormDataContent(string boundary)
        {
            return new HttpMultipartFormDataContent(Context.Transfer, boundary);
        }
    }

    /// <summary>
    /// A multipart body whose upload goes through a Transfer; the two content classes below follow
    /// the same pattern for streams and strings.
    /// </summary>
    public class HttpMultipartFormDataContent : MultipartFormDataContent
    {
        private Transfer _Transfer;

        protected Transfer Transfer => _Transfer;

        public HttpMultipartFormDataContent(Transfer transfer) : base()
        {
            _Transfer = transfer;
        }
        public HttpMultipartFormDataContent(Transfer transfer, string boundary) : base(boundary)
        {
            _Transfer = transfer;
        }

        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            // Reads this content back through the base class and hands the source stream, the
            // request stream and the source's Length to StreamUpload.
            Stream read = await CreateContentReadStreamAsync();

            _Transfer.StreamUpload(read, stream, read.Length);
        }

        protected override void Dispose(bool disposing)
        {
            // Drops the Transfer reference before the base class releases its own resources.
            _Transfer = null;
            base.Dispose(disposing);
        }
    }

    public class HttpStreamContent : StreamContent
    {
        private Transfer _Transfer;

        protected Transfer Transfer => _Transfer;

        public HttpStreamContent(Transfer transfer, Stream stream) : base(stream)
        {
            _Transfer = transfer;
        }

        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            // Same flow as the multipart body: reads the wrapped stream back and hands it, with
            // its Length, to StreamUpload.
            Stream read = await CreateContentReadStreamAsync();

            _Transfer.StreamUpload(read, stream, read.Length);
        }

        protected override void Dispose(bool disposing)
        {
            _Transfer = null;
            base.Dispose(disposing);
        }
    }

    public class HttpStringContent : StringContent
    {
        private Transfer _Transfer;

        protected Transfer Transfer => _Transfer;

        public HttpStringContent(Transfer transfer, string content) : base(content)
        {
            _Transfer = transfer;
        }

        public HttpStringContent(Transfer transfer, string content, Encoding encoding) : base(content, encoding)
        {
            _Transfer = transfer;
        }

        public HttpStringContent(Transfer transfer, string content, Encoding encoding, string media_type) : base(content, encoding, media_type)
        {
            _Transfer = transfer;
        }

        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            // StringContent has already encoded the string to bytes, so Length is the encoded byte
            // count: "é" in UTF-8 gives 2.
            Stream read = await CreateContentReadStreamAsync();

            _Transfer.StreamUpload(read, stream, read.Length);
        }

        protected override void Dispose(bool disposing)
        {
            _Transfer = null;
            base.Dispose(disposing);
        }
    }
}
