/*
 * Builds compact JSON Web Tokens signed with HMAC. Encode serializes a fixed header and the
 * caller's payload with Json.NET, base64url-encodes both, and signs the two segments joined by a
 * dot with the HMAC the read-only table picks for the algorithm. The encoded signature then
 * becomes the third segment.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace TELNORO.Common.Utilities.Service
{
    public static class JwtToken
    {
        /// <summary>
        /// Each entry takes the key first, then the data. An algorithm missing from the table makes
        /// the lookup in Encode throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<JwtHashAlgorithm, Func<byte[], byte[], byte[]>> _HashAlgorithms = new Dictionary<JwtHashAlgorithm, Func<byte[], byte[], byte[]>>
        {
            { JwtHashAlgorithm.HS256, (key, value) => HMACSHA256.HashData(key, value) },
            { JwtHashAlgorithm.HS384, (key, value) => HMACSHA384.HashData(key, value) },
            { JwtHashAlgorithm.HS512, (key, value) => HMACSHA512.HashData(key, value) }
        };

        /// <summary>
        /// Builds a signed JWT: base64url(header).base64url(payload).base64url(signature), where the
        /// payload is the object serialized to JSON and the signature is the HMAC of the first two
        /// parts with key.
        /// </summary>
        public static string Encode(JwtHashAlgorithm algorithm, byte[] key, object payload)
        {
            // alg is the enum member's name as text, e.g. HS256 gives "HS256".
            var header = new { typ = "JWT", alg = algorithm.ToString() };

            var segments = new List<string>
            {
                Base64UrlEncode(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(header))),
                Base64UrlEncode(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(payload)))
            };

            // Only the first two segments are signed, since the signature is appended after this.
            var signature = _HashAlgorithms[algorithm](key, Encoding.UTF8.GetBytes(string.Join(".", segments)));

            segments.Add(Base64UrlEncode(signature));

            return string.Join(".", segments);
        }

        /// <summary>
        /// Padding is dropped and + and / become - and _, e.g. "ab+/==" becomes "ab-_".
        /// </summary>
        private static string Base64UrlEncode(byte[] input)
            => System.Convert.ToBase64String(input).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
