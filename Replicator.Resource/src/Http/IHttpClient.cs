using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.IO;

namespace Replicator.Resource.Http
{
    /// <summary>
    /// Provides a class for sending HTTP requests and receiving HTTP responses from a resource that is identified by a URI.
    /// </summary>
    public interface IHttpClient : IResource, IDisposable
    {
        /// <summary>
        /// Send a DELETE request to the specified Uri.
        /// </summary>
        /// <param name="uri">The Uri the request is sent to.</param>
        /// <returns>The task object representing the asynchronous operation.</returns>
        Task<HttpResponseMessage> DeleteAsync(string uri);

        /// <summary>
        /// Send a GET request to the specified Uri as an asynchronous operation.
        /// </summary>
        /// <param name="uri">The Uri the request is sent to.</param>
        /// <param name="option">An System.Net.Http.HttpCompletionOption value that indicates if the operation should be considered completed either as soon as a response is available, or after reading the entire response message including the content.</param>
        /// <returns>The task object representing the asynchronous operation.</returns>
        Task<HttpResponseMessage> GetAsync(string uri, HttpCompletionOption option);

        /// <summary>
        /// Send a PATCH request to the specified Uri with a given request content as an asynchronous operation.
        /// </summary>
        /// <param name="uri">The Uri the request is sent to.</param>
        /// <param name="content">The HTTP request content sent to the server.</param>
        /// <returns>The task object representing the asynchronous operation.</returns>
        Task<HttpResponseMessage> PatchAsync(string uri, HttpContent content);

        /// <summary>
        /// Send a POST request to the specified Uri as an asynchronous operation.
        /// </summary>
        /// <param name="uri">The Uri the request is sent to.</param>
        /// <param name="content">The HTTP request content sent to the server.</param>
        /// <returns>The task object representing the asynchronous operation.</returns>
        Task<HttpResponseMessage> PostAsync(string uri, HttpContent content);

        /// <summary>
        /// Send a PUT request to the specified Uri with a given request content as an asynchronous operation.
        /// </summary>
        /// <param name="uri">The Uri the request is sent to.</param>
        /// <param name="content">The HTTP request content sent to the server.</param>
        /// <returns>The task object representing the asynchronous operation.</returns>
        Task<HttpResponseMessage> PutAsync(string uri, HttpContent content);

        /// <summary>
        /// Send an HTTP request as an asynchronous operation.
        /// </summary>
        /// <param name="request">The HTTP request message to send.</param>
        /// <param name="option">An System.Net.Http.HttpCompletionOption value that indicates if the operation should be considered completed either as soon as a response is available, or after reading the entire response message including the content.</param>
        /// <returns>The task object representing the asynchronous operation.</returns>
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, HttpCompletionOption option);

        /// <summary>
        /// Creates text content with the implementation's own encoding and media type. Use an
        /// overload that takes them when the server expects specific values.
        /// </summary>
        StringContent CreateStringContent(string content);

        StringContent CreateStringContent(string content, Encoding encoding);

        /// <summary>
        /// The media type becomes the Content-Type header value, and the encoding sets its charset.
        /// </summary>
        StringContent CreateStringContent(string content, Encoding encoding, string media_type);

        /// <summary>
        /// Returns StreamContent that reads from the given stream when the request is sent. The
        /// stream must stay open and readable until then, and disposing the returned content also
        /// disposes that stream.
        /// </summary>
        StreamContent CreateStreamContent(string content, Stream stream);

        /// <summary>
        /// Returns the concrete multipart type so callers can add parts before passing it to
        /// PostAsync, PutAsync or PatchAsync.
        /// </summary>
        MultipartFormDataContent CreateMultipartFormDataContent();

        /// <summary>
        /// Creates form content with a caller-chosen boundary, which must not appear inside any
        /// part. If the implementation passes it to the System.Net.Http constructor, a null, empty
        /// or over-70-character boundary, or one ending in a space, throws.
        /// </summary>
        MultipartFormDataContent CreateMultipartFormDataContent(string boundary);

        /// <summary>
        /// Adds a specified header and its value into the System.Net.Http.Headers.HttpHeaders collection.
        /// </summary>
        void AddHeader(string name, string value);
    }
}
