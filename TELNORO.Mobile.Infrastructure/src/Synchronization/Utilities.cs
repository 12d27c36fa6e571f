/*
 * Checks that a configured address answers like the expected sync service or sign-in service, and
 * gets an access token from the sign-in service. Each check parses the uri, accepts only http or
 * https, and sends a GET. It then checks the status, the content type and the body shape, and
 * reports every failure by throwing rather than by a return value. The service check returns the
 * parsed ServiceInfo. The token fetch runs the sign-in check first and then posts the credentials,
 * so it makes two requests. Each method has a twin that takes a CancellationToken and passes it to
 * the request call.
 */
using TELNORO.Common.Utilities.Exception;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using HttpRequestException = TELNORO.Common.Utilities.Exception.HttpRequestException;

namespace TELNORO.Mobile.Infrastructure.Synchronization
{
    /// <summary>
    /// Stateless helpers. Every member is static and works only on the HttpClient and strings
    /// passed in, so calls share no state.
    /// </summary>
    public class Utilities
    {
        /// <summary>
        /// Returns the service's info only if the response passes every check, in this order:
        /// success status, JSON content type, nine typed fields, product code and version match,
        /// then DbId match. Each failed check throws.
        /// </summary>
        public static async Task<ServiceInfo> TestServiceConnection(HttpClient http, string uri, string product_code, string bn_version, string dbid, string vessel_dbid)
        {
            // A null string throws ArgumentNullException and a relative string throws
            // UriFormatException. A parsed uri with another scheme, such as ftp, is turned into
            // the same UriFormatException by the check below.
            var uriv1 = new Uri(uri);
            var schema = uriv1.Scheme?.ToLower();
            if (schema != Uri.UriSchemeHttp && schema != Uri.UriSchemeHttps)
            {
                throw new UriFormatException("Invalid URI: The schema of the URI was not a http.");
            }

            // AbsoluteUri of a host-only address ends in "/", and a path may too. Trimming before
            // appending keeps the result free of a doubled slash: a uri with path /app/ becomes
            // …/app, and the request goes to …/app/api/system/info.
            uri = uriv1.AbsoluteUri.Trim('/');

            // The GetAsync overload is found by its exact parameter types on the client's runtime
            // type and invoked, then cast to the task it returns. Any exception the call throws
            // before handing back its task arrives wrapped in TargetInvocationException.
            // ResponseHeadersRead lets the task finish once headers arrive; the body is read
            // later.
            var httpTaskV1 = (Task<HttpResponseMessage>)http.GetType().GetMethod("GetAsync", new Type[] { typeof(string), typeof(HttpCompletionOption) })
                .Invoke(http, new object[] { $"{uri}/api/system/info", HttpCompletionOption.ResponseHeadersRead });

            var response = await httpTaskV1;
            if (response.IsSuccessStatusCode)
            {
                // The media type is compared in lower case. A missing Content-Type gives null
                // here, which fails the comparison, so a plain web page or empty reply is rejected
                // before any parsing.
                if (response.Content?.Headers?.ContentType?.MediaType?.ToLower() != "application/json")
                {
                    throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint.");
                }

                // A body that is valid JSON but not an object, such as an array, fails this cast
                // with InvalidCastException rather than with the endpoint message.
                var result = (JObject)JsonConvert.DeserializeObject(await response.Content.ReadAsStringAsync());
                // Property names match case-insensitively. Each field must exist with the exact
                // token type: eight strings and an integer UTC. A missing field, a JSON null or a
                // quoted number all yield false, and one false rejects the whole reply.
                if (new bool[] {
                    result.Property("ProductServiceName", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.String,
                    result.Property("ProductName", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.String,
                    result.Property("ProductCode", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.String,
                    result.Property("BNVersion", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.String,
                    result.Property("ProductVersion", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.String,
                    result.Property("MinimumProductVersion", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.String,
                    result.Property("BuildVersion", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.String,
                    result.Property("DbId", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.String,
                    result.Property("UTC", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.Integer,
                }.All(x => x) == false)
                {
                    throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint.");
                }

                var info = ServiceInfo.Create(result);

                // Both product code and version must match, ignoring case. A mismatch is a
                // ServiceException, not an HttpRequestException, so it is distinguishable from a
                // reply that failed the shape checks.
                if (product_code?.ToLower() != info.ProductCode?.ToLower() || bn_version?.ToLower() != info.BNVersion?.ToLower())
                {
                    throw new ServiceException($"The request uri is not a valid server endpoint. (ProductCode: {info.ProductCode}; BNVersion: {info.BNVersion})");
                }

                // One match is enough. With dbid "a1", vessel_dbid "B2" and a service DbId of
                // "A1", the first pair matches after upper-casing and the check passes. It throws
                // only when the service DbId equals neither.
                if (dbid?.ToUpper() != info.DbId?.ToUpper() && vessel_dbid?.ToUpper() != info.DbId?.ToUpper())
                {
                    throw new ServiceException($"DbId is not matched. (Database DbId: {dbid}; Vessel DbId: {vessel_dbid}; Service DbId: {info.DbId})");
                }

                return info;
            }
            else
            {
                // 404 and 405 are treated as the address not hosting this service and get the
                // endpoint message. Every other failure status gets the default exception built
                // from the response.
                if (response.StatusCode == HttpStatusCode.NotFound || response.StatusCode == HttpStatusCode.MethodNotAllowed)
                {
                    throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint.");
                }

                throw await HttpRequestException.CreateDefaultAsync(response);
            }
        }

        /// <summary>
        /// Same checks and order as the overload without a token; the token is passed only to the
        /// GET request.
        /// </summary>
        public static async Task<ServiceInfo> TestServiceConnection(HttpClient http, string uri, string product_code, string bn_version, string dbid, string vessel_dbid, CancellationToken token)
        {
            var uriv1 = new Uri(uri);
            var schema = uriv1.Scheme?.ToLower();
            if (schema != Uri.UriSchemeHttp && schema != Uri.UriSchemeHttps)
            {
                throw new UriFormatException("Invalid URI: The schema of the URI was not a http.");
            }

            uri = uriv1.AbsoluteUri.Trim('/');

            // The lookup includes CancellationToken among the parameter types, so the
            // three-argument GetAsync overload is the one invoked.
            var httpTaskV1 = (Task<HttpResponseMessage>)http.GetType().GetMethod("GetAsync", new Type[] { typeof(string), typeof(HttpCompletionOption), typeof(CancellationToken) })
                .Invoke(http, new object[] { $"{uri}/api/system/info", HttpCompletionOption.ResponseHeadersRead, token });

            var response = await httpTaskV1;
            if (response.IsSuccessStatusCode)
            {
                if (response.Content?.Headers?.ContentType?.MediaType?.ToLower() != "application/json")
                {
                    throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint.");
                }

                var result = (JObject)JsonConvert.DeserializeObject(await response.Content.ReadAsStringAsync());
                if (new bool[] {
                    result.Property("ProductServiceName", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.String,
                    result.Property("ProductName", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.String,
                    result.Property("ProductCode", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.String,
                    result.Property("BNVersion", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.String,
                    result.Property("ProductVersion", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.String,
                    result.Property("MinimumProductVersion", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.String,
                    result.Property("BuildVersion", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.String,
                    result.Property("DbId", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.String,
                    result.Property("UTC", StringComparison.OrdinalIgnoreCase)?.Value?.Type == JTokenType.Integer,
                }.All(x => x) == false)
                {
                    throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint.");
                }

                var info = ServiceInfo.Create(result);

                if (product_code?.ToLower() != info.ProductCode?.ToLower() || bn_version?.ToLower() != info.BNVersion?.ToLower())
                {
                    throw new ServiceException($"The request uri is not a valid server endpoint. (ProductCode: {info.ProductCode}; BNVersion: {info.BNVersion})");
                }

                if (dbid?.ToUpper() != info.DbId?.ToUpper() && vessel_dbid?.ToUpper() != info.DbId?.ToUpper())
                {
                    throw new ServiceException($"DbId is not matched. (Database DbId: {dbid}; Vessel DbId: {vessel_dbid}; Service DbId: {info.DbId})");
                }

                return info;
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.NotFound || response.StatusCode == HttpStatusCode.MethodNotAllowed)
                {
                    throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint.");
                }

                throw await HttpRequestException.CreateDefaultAsync(response);
            }
        }

        /// <summary>
        /// Confirms the address answers like the sign-in service by GETting its base address and
        /// checking that the body names the service. It returns nothing on success and throws on
        /// every failure.
        /// </summary>
        public static async Task TestAuthConnection(HttpClient http, string uri)
        {
            var uri1 = new Uri(uri);
            var schema = uri1.Scheme?.ToLower();
            if (schema != Uri.UriSchemeHttp && schema != Uri.UriSchemeHttps)
            {
                throw new UriFormatException("Invalid URI: The schema of the URI was not a http.");
            }

            // Replace removes every occurrence of the sign-in path, so the caller may pass either
            // the base address or the full sign-in address. A path of /auth/v2.10/sign-in becomes
            // /auth. Any trailing slash is kept, unlike the service check.
            uri = uri1.AbsoluteUri.Replace("/v2.10/sign-in", "");

            var response = await (Task<HttpResponseMessage>)http.GetType().GetMethod("GetAsync", new Type[] { typeof(string), typeof(HttpCompletionOption) })
                .Invoke(http, new object[] { uri, HttpCompletionOption.ResponseHeadersRead });

            if (response.IsSuccessStatusCode)
            {
                // This endpoint must answer with text/plain; JSON or HTML here is treated as the
                // wrong server.
                if (response.Content?.Headers?.ContentType?.MediaType?.ToLower() != "text/plain")
                {
                    throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint. (FennoRia Authentication Service)");
                }

                // The whole body is compared exactly: case-sensitive, ordinal, with no trimming.
                // So a trailing newline or a different case fails.
                var product_code = await response.Content.ReadAsStringAsync();
                switch (product_code)
                {
                    case "Identity Service":
                    case "Authentication Service":
                        break;

                    default:
                        throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint. (FennoRia Authentication Service)");
                }
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.NotFound || response.StatusCode == HttpStatusCode.MethodNotAllowed)
                {
                    throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint. (FennoRia Authentication Service)");
                }

                throw await HttpRequestException.CreateDefaultAsync(response);
            }
        }

        /// <summary>
        /// Same checks and order as the overload without a token; the token is passed only to the
        /// GET request.
        /// </summary>
        public static async Task TestAuthConnection(HttpClient http, string uri, CancellationToken token)
        {
            var uri1 = new Uri(uri);
            var schema = uri1.Scheme?.ToLower();
            if (schema != Uri.UriSchemeHttp && schema != Uri.UriSchemeHttps)
            {
                throw new UriFormatException("Invalid URI: The schema of the URI was not a http.");
            }

            uri = uri1.AbsoluteUri.Replace("/v2.10/sign-in", "");

            var response = await (Task<HttpResponseMessage>)http.GetType().GetMethod("GetAsync", new Type[] { typeof(string), typeof(HttpCompletionOption), typeof(CancellationToken) })
                .Invoke(http, new object[] { uri, HttpCompletionOption.ResponseHeadersRead, token });

            if (response.IsSuccessStatusCode)
            {
                if (response.Content?.Headers?.ContentType?.MediaType?.ToLower() != "text/plain")
                {
                    throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint. (FennoRia Authentication Service)");
                }

                var product_code = await response.Content.ReadAsStringAsync();
                switch (product_code)
                {
                    case "Identity Service":
                    case "Authentication Service":
                        break;

                    default:
                        throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint. (FennoRia Authentication Service)");
                }
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.NotFound || response.StatusCode == HttpStatusCode.MethodNotAllowed)
                {
                    throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint. (FennoRia Authentication Service)");
                }

                throw await HttpRequestException.CreateDefaultAsync(response);
            }
        }
        /// <summary>
        /// Verifies the sign-in service first, then posts the credentials and returns the access
        /// token from the JSON reply. Any failure throws, so the caller never gets a null or
        /// empty-handed result from a rejected reply.
        /// </summary>
        public static async Task<string> GetJwtToken(HttpClient http, string uri, string user_id, string password)
        {
            // Any failure of the sign-in check propagates from here unchanged, before any
            // credentials are sent.
            await TestAuthConnection(http, uri);

            // Uses the same normalisation as TestAuthConnection, so both requests start from the
            // same base address.
            uri = new Uri(uri).AbsoluteUri.Replace("/v2.10/sign-in", "");

            // TrimEnd then appending the sign-in path gives one target for either input form. A
            // base of /auth/ becomes /auth, and /auth/v2.10/sign-in becomes /auth first, so both
            // post to /auth/v2.10/sign-in. The body is a JSON object with UserName and Password,
            // sent as UTF-8 application/json.
            var httpTaskV1 = (Task<HttpResponseMessage>)http.GetType().GetMethod("PostAsync", new Type[] { typeof(string), typeof(HttpContent) })
                .Invoke(http, new object[] {
                    $"{uri.TrimEnd('/')}/v2.10/sign-in",
                    new StringContent(JsonConvert.SerializeObject(new { UserName = user_id, Password = password }), Encoding.UTF8, "application/json") });

            var response = await httpTaskV1;
            if (response.IsSuccessStatusCode)
            {
                if (response.Content?.Headers?.ContentType?.MediaType?.ToLower() != "application/json")
                {
                    throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint. (FennoRia Authentication Service)");
                }

                // The null-conditional here covers a body of literal JSON null. It leaves
                // accessToken null, which is then rejected with the endpoint message.
                var result = (JObject)JsonConvert.DeserializeObject(await response.Content.ReadAsStringAsync());
                // The token field is matched case-insensitively, so accessToken or AccessToken are
                // accepted as well. It must be a JSON string; a number or null is rejected.
                var accessToken = result?.Property("ACCESSTOKEN", StringComparison.OrdinalIgnoreCase)?.Value;
                if (accessToken == null || accessToken.Type != JTokenType.String)
                {
                    throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint. (FennoRia Authentication Service)");
                }

                // The type check above guarantees this is a string-typed JValue, so the casts
                // hold.
                return (string)((JValue)accessToken).Value;
            }
            else
            {
                // A 401 or other rejected sign-in lands in the default exception below. Only 404
                // and 405 are reported as the wrong endpoint.
                if (response.StatusCode == HttpStatusCode.NotFound || response.StatusCode == HttpStatusCode.MethodNotAllowed)
                {
                    throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint. (FennoRia Authentication Service)");
                }

                throw await HttpRequestException.CreateDefaultAsync(response);
            }
        }

        /// <summary>
        /// Same flow as the overload without a token; the token reaches both the sign-in check and
        /// the POST.
        /// </summary>
        public static async Task<string> GetJwtToken(HttpClient http, string uri, string user_id, string password, CancellationToken token)
        {
            await TestAuthConnection(http, uri, token);

            uri = new Uri(uri).AbsoluteUri.Replace("/v2.10/sign-in", "");

            // The lookup includes CancellationToken, so the three-argument PostAsync overload is
            // invoked with the token as its last argument.
            var httpTaskV1 = (Task<HttpResponseMessage>)http.GetType().GetMethod("PostAsync", new Type[] { typeof(string), typeof(HttpContent), typeof(CancellationToken) })
                .Invoke(http, new object[] {
                    $"{uri.TrimEnd('/')}/v2.10/sign-in",
                    new StringContent(JsonConvert.SerializeObject(new { UserName = user_id, Password = password }), Encoding.UTF8, "application/json"),
                    token });

            var response = await httpTaskV1;
            if (response.IsSuccessStatusCode)
            {
                if (response.Content?.Headers?.ContentType?.MediaType?.ToLower() != "application/json")
                {
                    throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint. (FennoRia Authentication Service)");
                }

                var result = (JObject)JsonConvert.DeserializeObject(await response.Content.ReadAsStringAsync());
                var accessToken = result?.Property("ACCESSTOKEN", StringComparison.OrdinalIgnoreCase)?.Value;
                if (accessToken == null || accessToken.Type != JTokenType.String)
                {
                    throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint. (FennoRia Authentication Service)");
                }

                return (string)((JValue)accessToken).Value;
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.NotFound || response.StatusCode == HttpStatusCode.MethodNotAllowed)
                {
                    throw await HttpRequestException.CreateDefaultAsync(response, "The request uri is not a valid server endpoint. (FennoRia Authentication Service)");
                }

                throw await HttpRequestException.CreateDefaultAsync(response);
            }
        }
    }
}
