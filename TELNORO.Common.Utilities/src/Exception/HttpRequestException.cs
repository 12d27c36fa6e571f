/*
 * Builds an exception that snapshots a failed HTTP response from either HttpResponseMessage or
 * HttpWebResponse: URI, status code, reason, content length, media type, charset and body. The
 * factory methods read the body themselves unless the declared length exceeds ContentMaxLength, in
 * which case a fixed notice replaces it. The single-argument factories also derive the exception
 * message: a text/plain body becomes the message, a JSON body supplies its message property, and
 * otherwise the server's reason phrase is used. Overloads that take a message skip that derivation
 * but still capture the body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.IO;

namespace TELNORO.Common.Utilities.Exception
{
    //
    // Summary:
    //     The exception that is thrown when a request to an Internet resource fails, including
    //     important additional properties therefore related to the HTTP protocol.
    public class HttpRequestException : System.Net.Http.HttpRequestException
    {
        /// <summary>
        /// Limit compared against the declared Content-Length in bytes; above it the body is not
        /// read. An unknown length does not trip it: HttpWebResponse reports -1, and a null length
        /// makes the lifted comparison false, so the body is still read.
        /// </summary>
        public const long ContentMaxLength = 5000000;

        // Summary:
        //     The registered URI of the Internet resource that was requested.
        public string RequestUri { get; }
        //
        // Summary:
        //     The HTTP status code of the response from the server.
        public int StatusCode { get; }
        //
        // Summary:
        //     The reason for the response's status provided by the server along with the Status
        //     Code.
        public string ReasonPhrase { get; set; }
        //
        // Summary:
        //     The total length of the content in the response from the server.
        public long? ContentLength { get; }
        //
        // Summary:
        //     The content type of the response
        public string ContentType { get; }
        //
        // Summary:
        //     The character set of the response
        public string ContentCharset { get; }
        //
        // Summary:
        //     The content body of the response from the server.
        public string Content { get; }

        public HttpRequestException(HttpResponseMessage response, string message, string content)
            : base(message)
        {
            // The null-conditional chains leave properties null, rather than throwing, when the
            // response has no request message or no content headers.
            RequestUri = response.RequestMessage?.RequestUri?.OriginalString;
            StatusCode = (int)response.StatusCode;
            ReasonPhrase = response.ReasonPhrase;
            ContentLength = response.Content?.Headers?.ContentLength;
            ContentType = response.Content?.Headers?.ContentType?.MediaType;
            ContentCharset = response.Content?.Headers?.ContentType?.CharSet;
            Content = content;
        }

        public HttpRequestException(HttpWebResponse response, string message, string content)
            : base(message)
        {
            RequestUri = response.ResponseUri?.OriginalString;
            StatusCode = (int)response.StatusCode;
            ReasonPhrase = response.StatusDescription;
            // HttpWebResponse reports -1 when the length is unknown, so on this path ContentLength
            // can hold -1 rather than null.
            ContentLength = response.ContentLength;
            ContentType = response.ContentType;
            ContentCharset = response.CharacterSet;
            Content = content;
        }

        public static HttpRequestException CreateDefault(HttpWebResponse response)
        {
            string message = null;
            // Strips parameters and case so the type can match the literals below, e.g.
            // "Application/JSON; charset=utf-8" becomes "application/json". A null ContentType
            // leaves this null and no branch matches.
            string content_type = response.ContentType?.Split(';')[0].Trim().ToLower();
            bool content_limit = response.ContentLength > ContentMaxLength;
            string content = content_limit ? "The content cannot be parsed because the content is too large."
                : new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(response.CharacterSet)).ReadToEnd();
            if (!content_limit)
            {
                if (content_type?.ToLower() == "text/plain")
                {
                    message = content;
                }
                else if (content_type?.ToLower() == "application/json" ||
                         content_type?.ToLower() == "application/vnd.telnoro.exception+json" ||
                         content_type?.ToLower() == "application/vnd.telnoro.internal.exception+json")
                {
                    // The body is deserialized as a JSON object and the first key equal to
                    // "message", ignoring case, is taken, so {"Message":"Not found"} yields "Not
                    // found".
                    var content_data = JsonConvert.DeserializeObject<Dictionary<string, object>>(content)
                        .FirstOrDefault(x => x.Key?.ToLower() == "message");

                    // FirstOrDefault returns a default KeyValuePair with a null Key when no key
                    // matches, so this checks whether a match was found.
                    if (content_data.Key != null)
                    {
                        message = content_data.Value?.ToString();
                    }
                }
            }

            // A null message falls back to StatusDescription, whether it comes from an unmatched
            // type, a missing key or a null JSON value. An empty text/plain body gives "", which
            // is not null and is kept.
            return new HttpRequestException(response, message ?? response.StatusDescription, content);
        }

        public static HttpRequestException CreateDefault(HttpWebResponse response, string message)
        {
            // Same size rule as the overload above; the caller's message is used as given, even
            // when null.
            string content = response.ContentLength > ContentMaxLength ? "The content cannot be parsed because the content is too large."
                : new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(response.CharacterSet)).ReadToEnd();
            return new HttpRequestException(response, message, content);
        }

        public static async Task<HttpRequestException> CreateDefaultAsync(HttpResponseMessage response)
        {
            string message = null;
            // MediaType already excludes parameters such as charset, so no splitting is needed,
            // unlike the HttpWebResponse path.
            string content_type = response.Content?.Headers?.ContentType?.MediaType?.ToLower();
            bool content_limit = response.Content?.Headers?.ContentLength > ContentMaxLength;
            string content = content_limit ? "The content cannot be parsed because the content is too large."
                : await response.Content.ReadAsStringAsync();
            if(!content_limit)
            {
                if (content_type?.ToLower() == "text/plain")
                {
                    message = content;
                }
                else if (content_type?.ToLower() == "application/json" ||
                         content_type?.ToLower() == "application/vnd.telnoro.exception+json" ||
                         content_type?.ToLower() == "application/vnd.telnoro.internal.exception+json")
                {
                    var content_data = JsonConvert.DeserializeObject<Dictionary<string, object>>(content)
                        .FirstOrDefault(x => x.Key?.ToLower() == "message");

                    if(content_data.Key != null)
                    {
                        message = content_data.Value?.ToString();
                    }
                }
            }

            // Falls back to ReasonPhrase under the same null rules as the HttpWebResponse
            // overload.
            return new HttpRequestException(response, message ?? response.ReasonPhrase, content);
        }

        public static async Task<HttpRequestException> CreateDefaultAsync(HttpResponseMessage response, string message)
        {
            string content = response.Content?.Headers?.ContentLength > ContentMaxLength ? "The content cannot be parsed because the content is too large."
                : await response.Content.ReadAsStringAsync();
            return new HttpRequestException(response, message, content);
        }
    }
}
