using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

// Example usage
// plain text as byte
// byte[] aes = Encryption.Encrypt<Rijndael>("password", Encryption.ToBytes<ASCIIEncoding>("plain text"));
// plain text as encoding
// string aes = Encryption.AES256Encrypt<ASCIIEncoding>("password", "plain text");

namespace TELNORO.Common.Encryption.V2
{
    /// <summary>
    /// Encryption V2
    /// </summary>
    public class Encryption
    {
        /// <summary>
        /// Encrypt with Symmetric Algorithm
        /// </summary>
        /// <param name="password"></param>
        /// <param name="value"></param>
        /// <returns>byte array of encrypted value</returns>
        public static byte[] Encrypt<TSymmetricAlgorithm>(string password, byte[] value)
            where TSymmetricAlgorithm : SymmetricAlgorithm
        {
            // The instance comes from a public static parameterless Create that the type itself
            // declares, found by reflection, so the type must declare one or Invoke fails on a
            // null method.
            using (var symmetric_algorithm = (SymmetricAlgorithm)typeof(TSymmetricAlgorithm).GetMethod("Create", new Type[] { }).Invoke(null, new object[] { }))
            {
                // The salt is the SHA-256 hash of the password's UTF-8 bytes, so the same password
                // always gives the same key and IV, which is how Decrypt rebuilds them.
                var derive_bytes = new Rfc2898DeriveBytes(password, Encryption.ComputeHash<SHA256, UTF8Encoding>(password), 1000);
                // The key is taken first and the IV second from one derived stream, and Decrypt
                // must read them in the same order; with a 256-bit key and 128-bit block that is
                // 32 bytes of key, then the next 16 bytes as IV.
                symmetric_algorithm.Key = derive_bytes.GetBytes(symmetric_algorithm.KeySize / 8);
                symmetric_algorithm.IV = derive_bytes.GetBytes(symmetric_algorithm.BlockSize / 8);

                return Encryption.CryptoTransformation(symmetric_algorithm.CreateEncryptor(), value);
            }
        }

        /// <summary>
        /// Encrypt with Rijndael AES256
        /// </summary>
        /// <param name="password"></param>
        /// <param name="value"></param>
        /// <returns>byte array of encrypted value</returns>
        public static byte[] AES256Encrypt(string password, byte[] value)
        {
            using (var rijndael = Rijndael.Create())
            {
                // The sizes are set before derivation because the key and IV lengths are computed
                // from them, and setting KeySize after Key would replace the derived key.
                rijndael.KeySize = 256;
                rijndael.BlockSize = 128;

                var derive_bytes = new Rfc2898DeriveBytes(password, Encryption.ComputeHash<SHA256, UTF8Encoding>(password), 1000);
                rijndael.Key = derive_bytes.GetBytes(rijndael.KeySize / 8);
                rijndael.IV = derive_bytes.GetBytes(rijndael.BlockSize / 8);

                return Encryption.CryptoTransformation(rijndael.CreateEncryptor(), value);
            }
        }

        /// <summary>
        /// Encrypt with Rijndael AES256
        /// </summary>
        /// <param name="password"></param>
        /// <param name="value"></param>
        /// <returns>string of encrypted value</returns>
        public static string AES256Encrypt<TValueEncoding>(string password, string value)
            where TValueEncoding : Encoding
        {
            // The ciphertext is returned as Base64, so only the string AES256Decrypt with the same
            // encoding type turns it back into the original text.
            return Convert.ToBase64String(Encryption.AES256Encrypt(password, Encryption.ToBytes<TValueEncoding>(value)));
        }

        /// <summary>
        /// Decrypt with Symmetric Algorithm
        /// </summary>
        /// <param name="password"></param>
        /// <param name="value"></param>
        /// <returns>byte array of decrypted value</returns>
        public static byte[] Decrypt<TSymmetricAlgorithm>(string password, byte[] value)
            where TSymmetricAlgorithm : SymmetricAlgorithm
        {
            // This must match Encrypt exactly, and the type's default KeySize and BlockSize decide
            // how many derived bytes go to the key and IV.
            using (var symmetric_algorithm = (SymmetricAlgorithm)typeof(TSymmetricAlgorithm).GetMethod("Create", new Type[] { }).Invoke(null, new object[] { }))
            {
                var derive_bytes = new Rfc2898DeriveBytes(password, Encryption.ComputeHash<SHA256, UTF8Encoding>(password), 1000);
                symmetric_algorithm.Key = derive_bytes.GetBytes(symmetric_algorithm.KeySize / 8);
                symmetric_algorithm.IV = derive_bytes.GetBytes(symmetric_algorithm.BlockSize / 8);

                return Encryption.CryptoTransformation(symmetric_algorithm.CreateDecryptor(), value);
            }
        }

        /// <summary>
        /// Decrypt with Rijndael AES256
        /// </summary>
        /// <param name="password"></param>
        /// <param name="value"></param>
        /// <returns>byte array of decrypted value</returns>
        public static byte[] AES256Decrypt(string password, byte[] value)
        {
            using (var rijndael = Rijndael.Create())
            {
                rijndael.KeySize = 256;
                rijndael.BlockSize = 128;

                var derive_bytes = new Rfc2898DeriveBytes(password, Encryption.ComputeHash<SHA256, UTF8Encoding>(password), 1000);
                rijndael.Key = derive_bytes.GetBytes(rijndael.KeySize / 8);
                rijndael.IV = derive_bytes.GetBytes(rijndael.BlockSize / 8);

                return Encryption.CryptoTransformation(rijndael.CreateDecryptor(), value);
            }
        }

        /// <summary>
        /// Decrypt with Rijndael AES256
        /// </summary>
        /// <param name="password"></param>
        /// <param name="value"></param>
        /// <returns>string of decrypted value</returns>
        public static string AES256Decrypt<TEncryptValueEncoding>(string password, string value)
            where TEncryptValueEncoding : Encoding
        {
            // The value must be Base64, or FromBase64String throws FormatException; a wrong
            // password usually fails as a CryptographicException when the padding is checked.
            return Encryption.GetString<TEncryptValueEncoding>(Encryption.AES256Decrypt(password, Convert.FromBase64String(value)));
        }

        /// <summary>
        /// Get string of the byte data
        /// </summary>
        /// <typeparam name="TEncoding"></typeparam>
        /// <param name="bytes"></param>
        /// <returns>string</returns>
        public static string GetString<TEncoding>(byte[] bytes)
            where TEncoding : Encoding
        {
            // A new encoding is built each call through its public parameterless constructor, so
            // encoding types without one cannot be used here.
            return Activator.CreateInstance<TEncoding>().GetString(bytes);
        }

        /// <summary>
        /// Convert the string to byte array
        /// </summary>
        /// <typeparam name="TEncoding"></typeparam>
        /// <param name="value"></param>
        /// <returns>byte array</returns>
        public static byte[] ToBytes<TEncoding>(string value)
            where TEncoding : Encoding
        {
            return Activator.CreateInstance<TEncoding>().GetBytes(value);
        }

        /// <summary>
        /// Compute hash to byte array
        /// </summary>
        /// <typeparam name="THashAlgorithm"></typeparam>
        /// <param name="key"></param>
        /// <returns>byte array</returns>
        public static byte[] ComputeHash<THashAlgorithm>(byte[] key)
            where THashAlgorithm : HashAlgorithm
        {
            // Same reflection rule as Encrypt: THashAlgorithm must declare a public static
            // parameterless Create.
            using (var hash_algorithm = (HashAlgorithm)typeof(THashAlgorithm).GetMethod("Create", new Type[] { }).Invoke(null, new object[] { }))
            {
                return hash_algorithm.ComputeHash(key);
            }
        }

        /// <summary>
        /// Compute hash to byte array
        /// </summary>
        /// <typeparam name="THashAlgorithm"></typeparam>
        /// <typeparam name="TKeyEncoding"></typeparam>
        /// <param name="key"></param>
        /// <returns>byte array</returns>
        public static byte[] ComputeHash<THashAlgorithm, TKeyEncoding>(string key)
            where THashAlgorithm : HashAlgorithm
            where TKeyEncoding : Encoding
        {
            using (var hash_algorithm = (HashAlgorithm)typeof(THashAlgorithm).GetMethod("Create", new Type[] { }).Invoke(null, new object[] { }))
            {
                return hash_algorithm.ComputeHash(Encryption.ToBytes<TKeyEncoding>(key));
            }
        }

        /// <summary>
        /// Hash value size
        /// </summary>
        /// <typeparam name="THashAlgorithm"></typeparam>
        /// <returns>int</returns>
        public static int HashValueSize<THashAlgorithm>()
            where THashAlgorithm : HashAlgorithm
        {
            using (var hash_algorithm = (HashAlgorithm)typeof(THashAlgorithm).GetMethod("Create", new Type[] { }).Invoke(null, new object[] { }))
            {
                // HashSize is in bits, so SHA256 gives 256, not 32.
                return hash_algorithm.HashSize;
            }
        }

        /// <summary>
        /// Cryptographic transformation
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] CryptoTransformation(ICryptoTransform transform, byte[] value)
        {
            // FlushFinalBlock must run before ToArray or the last padded block is missing; with
            // default PKCS7 padding and AES, empty input still gives 16 bytes.
            using (var memory_stream = new MemoryStream())
            {
                using (var crypto_stream = new CryptoStream(memory_stream, transform, CryptoStreamMode.Write))
                {
                    // The value must not be null, since its Length is read here.
                    crypto_stream.Write(value, 0, value.Length);
                    crypto_stream.FlushFinalBlock();

                    return memory_stream.ToArray();
                }
            }
        }
    }
}
