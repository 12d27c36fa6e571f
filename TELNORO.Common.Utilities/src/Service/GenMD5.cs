using System.Security.Cryptography;
using System.Text;

namespace TELNORO.Common.Utilities.Service
{
    public static class GenMD5
    {
        /// <summary>
        /// The MD5 of the UTF-8 bytes of value, as 32 lower-case hex characters.
        /// </summary>
        public static string GenMD5Hash(string value)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(value));
                var result = new StringBuilder(hash.Length * 2);

                foreach (var b in hash)
                {
                    result.Append(b.ToString("x2"));
                }

                return result.ToString();
            }
        }
    }
}
