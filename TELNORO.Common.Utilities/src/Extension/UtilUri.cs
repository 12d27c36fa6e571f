/*
 * Path and URI string helpers. PathCombine and AppendPath use TrimStartOfPath and TrimEndOfPath to
 * strip separators where segments meet, so the pieces join with a single separator. AppendQuery
 * joins query parts with '&', and the other methods classify an IP string or a URI by its scheme.
 */
using System;
using System.Linq;
using System.IO;

namespace TELNORO.Common.Utilities.Extension
{
    public static class UtilUri
    {
        /// <summary>
        /// Path.Combine drops everything before a rooted segment, which is why later segments lose
        /// their leading separators. For example, "a/" and "/b/" become "a" and "b", then "a/b"
        /// with a '/' separator.
        /// </summary>
        public static string PathCombine(this string path, params string[] paths)
        {
            var sub_paths = new[] { path.TrimEndOfPath() }
                                 .Concat(paths.Select(x => x.TrimStartOfPath().TrimEndOfPath()))
                                 .ToArray();

            return System.IO.Path.Combine(sub_paths);
        }

        /// <summary>
        /// Trim start of '\\' or '/'.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string TrimStartOfPath(this string path)
        {
            // The loop is needed because each pass trims one kind of separator after the other:
            // "\/\a" loses '\' and then '/', leaving "\a" for a second pass. A null path stays
            // null and an empty one stays empty.
            while (path?.FirstOrDefault() == '\\' ||
                   path?.FirstOrDefault() == '/')
            {
                path = path.TrimStart('\\')
                           .TrimStart('/');
            }

            return path;
        }

        /// <summary>
        /// Trim end of '\\' or '/'.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string TrimEndOfPath(this string path)
        {
            while (path?.LastOrDefault() == '\\' ||
                   path?.LastOrDefault() == '/')
            {
                path = path.TrimEnd('\\')
                           .TrimEnd('/');
            }

            return path;
        }

        public static Uri AppendPath(this Uri uri, string path)
        {
            // Built from OriginalString. The base path's trailing separator and the segment's
            // leading one are removed, so neither is doubled and the segment is not treated as
            // rooted.
            var builder = new UriBuilder(uri.OriginalString);

            builder.Path = System.IO.Path.Combine(builder.Path.TrimEndOfPath(),
                                                  path.TrimStartOfPath());

            return builder.Uri;
        }

        public static Uri AppendQuery(this Uri uri, string query)
        {
            var builder = new UriBuilder(uri.OriginalString);

            if (builder.Query == "" || builder.Query == null)
            {
                builder.Query = "?" + query;
                return builder.Uri;
            }

            var last_char = builder.Query.Last();

            // A query that already ends in '&' or '?' is extended directly; otherwise '&'
            // separates the parts. For example, "?a=1" plus "b=2" gives "?a=1&b=2".
            builder.Query = (last_char == '&' || last_char == '?')
                          ? builder.Query + query
                          : builder.Query + "&" + query;

            return builder.Uri;
        }


        public static bool IsHttpScheme(this Uri uri)
        {
            // Compared against the lowercase constants "http" and "https".
            var scheme = uri.Scheme?.ToLower();

            return scheme == Uri.UriSchemeHttp || scheme == Uri.UriSchemeHttps;
        }

        public static bool IsPrivateIPAddress(this string ip_address)
        {
            // Returns false unless the string splits into exactly four dot-separated integers.
            // Empty parts are dropped, so "10..0.1" yields only three parts.
            var ip_array = ip_address.Split(".", StringSplitOptions.RemoveEmptyEntries);

            if (ip_array.Length != 4)
            {
                return false;
            }

            var parsed = ip_array.Select(x =>
            {
                if (int.TryParse(x, out int r))
                {
                    return (int?)r;
                }

                return null;
            })
            .ToArray();

            if (parsed.Any(x => x is null))
            {
                return false;
            }

            // 10.0.0.0 - 10.255.255.255
            if (parsed[0] == 10 && parsed[1] <= 255)
            {
                return true;
            }

            // 172.16.0.0 - 172.31.255.255
            if (parsed[0] == 172 && parsed[1] >= 16 && parsed[1] <= 31)
            {
                return true;
            }

            // 192.168.0.0 - 192.168.255.255
            if (parsed[0] == 192 && parsed[1] == 168)
            {
                return true;
            }

            return false;
        }

        public static Uri ParseHttpUriFromString(this string uri)
        {
            // Only strings that start with http or https followed by :// or :\ in any case reach
            // new Uri; anything else, null included, gives null. A malformed remainder makes the
            // Uri constructor throw UriFormatException.
            if (uri is null ||
                !(uri.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
                  uri.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ||
                  uri.StartsWith("http:\\", StringComparison.OrdinalIgnoreCase) ||
                  uri.StartsWith("https:\\", StringComparison.OrdinalIgnoreCase)))
            {
                return null;
            }
            else
            {
                return new Uri(uri);
            }
        }
    }
}
