/*
 * Builds and inspects HTTP and HTTPS scheme prefixes on URI strings, through a protocol-prefix
 * builder and string extensions that strip, detect or classify those prefixes.
 */
using TELNORO.Common.Utilities.Extension;
using System;
using System.Text.RegularExpressions;

namespace TELNORO.Mobile.Infrastructure {

    public static class Utilities {

        /// <summary>
        /// Get string protocol of HTTP depend on is_secure value
        /// </summary>
        /// <param name="is_secure">Connection with HTTPS</param>
        /// <returns></returns>
        public static string GetHttpProtocol(bool is_secure) => (is_secure) ? $"{Uri.UriSchemeHttps}{Uri.SchemeDelimiter}" : $"{Uri.UriSchemeHttp}{Uri.SchemeDelimiter}";

        public static string TrimHttpUri(this string uri) => Regex.Replace(Regex.Replace($"{uri}", $"{Uri.UriSchemeHttp}{Uri.SchemeDelimiter}", "", RegexOptions.IgnoreCase), $"{Uri.UriSchemeHttps}{Uri.SchemeDelimiter}", "", RegexOptions.IgnoreCase);

        public static bool IsHttpUri(this string uri) {
            if (uri.IsNullOrWhiteSpace()) return false;
            // Also accepts a backslash after the colon, as in "http:\host".
            if (
                uri.StartsWith($"{Uri.UriSchemeHttp}{Uri.SchemeDelimiter}", StringComparison.OrdinalIgnoreCase) ||
                uri.StartsWith($"{Uri.UriSchemeHttps}{Uri.SchemeDelimiter}", StringComparison.OrdinalIgnoreCase) ||
                uri.StartsWith($"{Uri.UriSchemeHttp}:\\", StringComparison.OrdinalIgnoreCase) ||
                uri.StartsWith($"{Uri.UriSchemeHttps}:\\", StringComparison.OrdinalIgnoreCase)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks only the "https" scheme name without "://", and null yields false.
        /// </summary>
        public static bool IsSecureHttpProtocol(this string uri) => uri?.StartsWith(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) ?? false;

    }

}
