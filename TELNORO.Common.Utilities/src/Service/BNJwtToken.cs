/*
 * Builds an HS256-signed JWT for one user, with a validity window from the given start to the
 * given end plus 30 minutes.
 */
using TELNORO.Common.Utilities.Extension;
using System;
using System.Text;

namespace TELNORO.Common.Utilities.Service
{
    public static class BNJwtToken
    {
        public static string Encode(string user_id, DateTime from, DateTime to)
        {
            var payload = new
            {
                sub = user_id,
                user_id = user_id,
                jti = Guid.NewGuid().ToString(),
                iat = DateTime.UtcNow.ConvertToUnixTimestamp(),
                from = from.ConvertToUnixTimestamp(),
                to = to.AddMinutes(30d).ConvertToUnixTimestamp(),
                iss = "telnoro-security-service",
                aud = "telnoro-user"
            };

            return JwtToken.Encode(JwtHashAlgorithm.HS256, Encoding.ASCII.GetBytes("JWT_SECRET_PLACEHOLDER"), payload);
        }
    }
}
